// The hub scene `result`: the result, ready and ranking panels, the shops, characters, ID card and
// tickets, wired as the game's fields name them.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static readonly string[] HubTexts =
		{
			"Sight", "Agility", "Feel", "Money", "Fork", "Critical",                   // 0-5 item names
			"See the proctor sooner.", "Turn faster.", "Score more while cheating.",  // 6-8
			"Saves you once when caught.", "Doubles the quiz reward.", "Critical hits while holding.", // 9-11
			"Upgrade for", "pens", "pens", "Not enough pens.", "No tickets left.",   // 12-16
			"Max level.", "Really buy?", "Enter your ID.",                               // 17-19
			"Characters", "Jaesu", "The student.", "Makdung", "The youngest: 15 s more.", // 20-24
			"Grand", "The grandpa: 15 s more.", "Buy ", "coins", "?",                    // 25-29
			"Not enough coins.", "That ID is taken.", "No ID was sent.", "Server error.", // 30-33
			"3 to 10 letters, no space.", "place last week!", "", " each", "coins", "?", "tickets", // 34-40
			"I scored ", " in the exam. Can you beat me?", "Posted to Facebook."   // 41-43 the Facebook post
		};

		/// <summary>What the managers share with the hub: its currency buttons and the dark backdrop.</summary>
		static readonly string[] Shared = { "m_goBtAddCoin", "m_goBtAddSuhumpyo", "m_goBtAddSsainpen", "m_goBlackBG" };

		static void Hub()
		{
			// The camera zooms out to the player for Ready, and CharacterMgr on it then shows the
			// add-character button.
			GameObject cam = MainCamera("mainCamera");
			Clip(cam, "mainCameraZoomOut", 1f, 1f, "OnMainCameraAnimEnd");
			Clip(cam, "mainCameraZoomIn", 1f);
			Shows("goResultDialog", "goRankingDialog", "goRankingFacebookDialog", "goReadyDialog", "goItemDescription",
				"goBuyCoinDialog", "goBuySsainpenDialog", "goBuySuhumpyoDialog", "goFinalRankingDialog", "goNewRecord", "goBlack", "goBlackBG");
			Texts("textMgr", HubTexts);
			Sound("soundPlayer", 10);

			foreach (string name in new[] { "goBtMain", "goBtReady", "goBtAddCoin", "goBtAddSuhumpyo", "goBtAddSsainpen",
				"goBtRankingReady", "goBtReadyMain", "goBtReadyStart" })
				Button(Auto(name));
			// The result panel's buttons show once the score has been counted.
			Hidden(Engine.FindAny("goBtMain"));
			Hidden(Engine.FindAny("goBtReady"));

			// Numbers, the level gauge and the score count.
			foreach (string name in new[] { "goCoin", "goSsainpen", "goLevelBouners", "goLevelExp", "goPlusSsainpen", "goCurruntLevelPer", "goOverMaxCountNum" })
				Number(Auto(name));
			GameObject level = Auto("goLevel");
			Number(level);
			BelnoniaLevelUpAnim levelUp = level.AddComponent<BelnoniaLevelUpAnim>();
			levelUp.m_nLevelEachPoint = new[] { 10, 20, 40, 80, 160, 320, 640, 1280, 2560, 5120 };
			Wire(levelUp);
			Wire(Get<BelnoniaGageTimer>(Engine.FindAny("goCurruntLevelPerGage") ?? Auto("goCurruntLevelPerGage")), true);
			GameObject score = Auto("goResultScore");
			Number(score);
			Wire(score.AddComponent<BelnoniaAutoScoreAnim>());

			// Tickets: five slots and a real-time timer of 10 minutes a ticket.
			GameObject tickets = Auto("goTimeItem");
			BelnoniaGetUseTimeItem timeItem = tickets.AddComponent<BelnoniaGetUseTimeItem>();
			timeItem.m_goTimeItem = new GameObject[5];
			for (int i = 0; i < 5; i++) timeItem.m_goTimeItem[i] = Auto("goTimeItem" + i, tickets);
			BelnoniaNumberTimer timer = Add<BelnoniaNumberTimer>("goTimeItemTimer", tickets);
			timer.m_fPlayTimeOrTotalScore = 600;
			timer.m_bRealTime = true;
			Wire(timer, true);
			Wire(timeItem);

			// The player model shown in the hub, which cheers on a level-up.
			GameObject jaesu = Auto("goJaeSu");
			JaesuMovement movement = jaesu.AddComponent<JaesuMovement>();
			Wire(movement);
			BelnoniaNPCRandAnimation low = Get<BelnoniaNPCRandAnimation>(movement.m_goJaesuLow);
			low.m_strAnimationName = new[] { "idle" };
			low.m_nAnimationPercentage = new[] { 100 };

			NGUIFacebook facebook = Add<NGUIFacebook>("NGUIFacebook");
			Wire(facebook);

			// The rankings: a grid whose first row is the row template.
			Ranking ranking = Add<Ranking>("Ranking");
			ranking.m_grid = Add<UIGrid>("grid", ranking.gameObject);
			ranking.m_item = RankRow("item", ranking.m_grid.gameObject, "score", "order", "id");
			ranking.m_db = Add<DB>("rankingDb");
			Wire(ranking, true);
			RankingFacebook rankingFacebook = Add<RankingFacebook>("RankingFacebook");
			rankingFacebook.m_grid = Add<UIGrid>("facebookGrid", rankingFacebook.gameObject);
			rankingFacebook.m_item = RankRow("facebookItem", rankingFacebook.m_grid.gameObject, "id", "order", "score");
			Add<UITexture>("photo", rankingFacebook.m_item);
			Add<UISprite>("st", rankingFacebook.m_item);
			rankingFacebook.m_db = Add<DB>("facebookDb");
			rankingFacebook.m_facebook = facebook;
			rankingFacebook.m_tt = Texs("rank1", "rank2", "rank3");
			Wire(rankingFacebook, true, "m_goBlackBG");
			Clip(rankingFacebook.m_MessageBox, "showMessageBox", 0.5f);

			// The shops, characters, events and the ID card.
			ItemMgr items = Add<ItemMgr>("ItemMgr");
			items.m_nItemUpgradPrice = new[] { 100, 200, 300, 400, 500 };
			items.m_nItemUpgradPriceFeel = new[] { 150, 300, 450, 600, 750 };
			items.m_nEtcItemPrice = new[] { 50, 50, 50 };
			items.m_fSightPoint = new[] { 1f, 2f, 3f, 4f, 5f };
			items.m_fAgilityPoint = new[] { 8f, 10f, 12f, 15f, 18f }; // InGame shows it less 8: 18 reads "10%"
			items.m_fFeelPoint = new[] { 1f, 2f, 3f, 4f, 5f };
			Wire(items, true, Shared);
			MarketMgr market = Add<MarketMgr>("MarketMgr");
			market.m_fSsainpenPrice = new[] { 1f, 2f, 5f, 10f };
			market.m_fSuhumpyoPrice = new[] { 1f, 2f, 5f, 10f };
			market.m_nCoinCount = new[] { 10, 22, 60, 130 };
			market.m_nSsainpenCount = new[] { 100, 220, 600, 1300 };
			market.m_nSuhumpyoCount = new[] { 5, 11, 30, 65 };
			market.m_inAppPayment = market.gameObject.AddComponent<InAppPayment>();
			Wire(market, true, Shared);
			CharacterMgr characters = cam.AddComponent<CharacterMgr>();
			GameObject slot = Auto("goCharacterSlot");
			Clip(slot, "characterSlotAnim", 0.5f);
			string[] pick = { "OnClickFirst", "OnClickSecond", "OnClickThird" };
			UICheckbox[] boxes = new UICheckbox[3];
			for (int i = 0; i < 3; i++)
			{
				boxes[i] = Add<UICheckbox>(new[] { "cbFirst", "cbSecond", "cbThird" }[i], slot);
				boxes[i].radioButtonRoot = slot;
				boxes[i].eventReceiver = characters.gameObject;
				boxes[i].functionName = pick[i];
			}
			characters.m_goCharacterSlot = slot;
			characters.m_cbFirst = boxes[0];
			characters.m_cbSecond = boxes[1];
			characters.m_cbThird = boxes[2];
			characters.m_cbPre = boxes[0];
			Wire(characters, true, "m_goBlackBG", "m_mtJaesu", "m_nguiAddCharacter");
			characters.m_sahSecond.renderer.material.mainTexture = Tex("lockSecond");
			characters.m_sahThird.renderer.material.mainTexture = Tex("lockThird");
			characters.m_nguiAddCharacter.renderer.material.mainTexture = Tex("btAddCharacter");
			EventMgr events = Add<EventMgr>("EventMgr");
			events.m_facebookRanking = Engine.FindAny("goRankingFacebookDialog");
			events.m_Ranking = Engine.FindAny("goRankingDialog");
			events.m_goFinalRanking = Engine.FindAny("goFinalRankingDialog");
			events.m_goBack = Engine.FindAny("goBlack");
			Wire(events, true);
			Wire(Add<IDCardMgr>("IDCardMgr"), true);
			RankingDialogAnimEvent dialog = Add<RankingDialogAnimEvent>("RankingDialog");
			Clip(dialog.gameObject, "RankingDialog", 3f, 0.5f, "ShowDialog", 1.5f, "ChangeData", 3f, "EndAnim");
			dialog.m_RankingUp = dialog.gameObject; // StartAnim plays it: its clip's events reach the script
			Wire(dialog, true);
			// Played with no clip name: the weekly reward alert, the not-enough-coins alert, the rank-change's other row.
			foreach (GameObject go in new[] { events.m_goAlert, characters.m_goAlertNotCoinDialog, dialog.m_RankingDown }) Clip(go, "show", 0.5f);
			Add<BelnoniaBackActionAndReview>("BelnoniaBackActionAndReview").m_bShowReviewDialog = true;

			// The hub's own script.
			result hub = Add<result>("result");
			hub.m_goCharacterMgr = characters.gameObject;
			hub.m_goItemMgr = items;
			hub.m_goMarketMgr = market.gameObject;
			hub.m_ranking = ranking;
			hub.m_rankingFacebook = rankingFacebook;
			hub.m_RankingDialog = dialog;
			hub.m_RankingEvent = events;
			hub.m_goIDCards = Engine.FindAny("IDCardMgr").GetComponent<IDCardMgr>();
			hub.m_db = Add<DB>("db");
			UIInput input = Add<UIInput>("ipIDInput");
			input.label = Add<UILabel>("lbID", input.gameObject);
			hub.m_ipIDInput = input;
			Wire(hub);
		}

		/// <summary>A ranking row: three labels, the medal sprite and the background.</summary>
		static GameObject RankRow(string name, GameObject grid, params string[] labels)
		{
			GameObject row = Auto(name, grid);
			foreach (string l in labels) Add<UILabel>(l, row);
			Add<UISprite>("sts", row);
			Add<UISprite>("bg_item", row);
			return row;
		}
	}
}
