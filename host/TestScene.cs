// The widget library's example scene `test`: TestCode with the widgets it tries, and beside them one
// of each widget no other scene holds; and `nguiLoading`, NGUILoadingAndSettings moving on to `test`.
// The camera shows the screen one world unit a pixel, so positions read as pixels from its centre.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static readonly string[] Walk = { "walk_0", "walk_1", "walk_2", "walk_3" };

		static void TestScene()
		{
			MainCamera();
			sceneCamera.orthographicSize = Screen.height / 2;
			Texts("textMgr", "Touch to start!");
			Sound("soundPlayer", 3);

			// TestCode's widgets.
			Button(Auto("goButton"));
			BelnoniaCheckButton check = Add<BelnoniaCheckButton>("goCheckButton");
			check.m_textureStateBlankEnKrCh = Texs("check_blank");
			check.m_textureStateBlankEnKrCh_o = Texs("check_blank_o");
			check.m_textureStateCheckedEnKrCh = Texs("check_checked");
			check.m_textureStateCheckedEnKrCh_o = Texs("check_checked_o");
			check.renderer.material.mainTexture = check.m_textureStateBlankEnKrCh[0];
			Wire(check);
			BelnoniaMultiCheckButton multi = Add<BelnoniaMultiCheckButton>("goMultiCheckButton");
			multi.m_textureStateEn = multi.m_textureStateKr = multi.m_textureStateCh = Texs("multi_0", "multi_1", "multi_2");
			multi.m_textureStateEn_o = multi.m_textureStateKr_o = multi.m_textureStateCh_o = Texs("multi_0_o", "multi_1_o", "multi_2_o");
			multi.renderer.material.mainTexture = multi.m_textureStateEn[0];
			Wire(multi);
			Wire(Add<BelnoniaObjectTouch>("goObjectCollision"));
			BelnoniaGageTimer gage = Add<BelnoniaGageTimer>("goGage");
			gage.m_bAutoPlay = true;
			gage.m_fPlayTimeOrTotalScore = 10;
			gage.onGameEndMethod = () => Debug.Log("Gage End");
			Sprite(Add<BelnoniaSprite>("goSprite"), "walk_0", Walk);
			Wire(Add<TestCode>("TestCode"));

			// The sprite button: its normal and pushed frames.
			BelnoniaButton_SP sp = Add<BelnoniaButton_SP>("buttonSP");
			sp.m_ButtonType = ButtonType.Common;
			Sprite(sp, "button", "button", "button_o");
			sp.onClickMethod = () => Debug.Log("Sprite Button Click");

			// Placed from the screen margins: one object alone, which the follower marks 40 above,
			// and a row of three.
			BelnoniaLayout one = Add<BelnoniaLayout>("layoutOne");
			one.m_mainCamera = sceneCamera;
			one.m_alignType = AlignType.Normal;
			one.m_VerticalAlign = VerticalAlignType.Top;
			one.m_horizontalAlign = HorizontalAlignType.Left;
			one.m_nMarginTop = 40;
			one.m_nMarginLeft = 48;
			BelnoniaFollower follower = one.gameObject.AddComponent<BelnoniaFollower>();
			follower.m_goFollower = Auto("goFollower");
			follower.m_fOffsetY = 40;
			NGUILayout group = Add<NGUILayout>("layoutGroup");
			group.m_mainCamera = sceneCamera;
			group.m_alignType = AlignType.Group;
			group.m_VerticalAlign = VerticalAlignType.Bottom;
			group.m_nMarginBottom = 40;
			group.m_nMarginLeft = 48;
			group.m_nMarginRight = 48;
			group.m_goGroupItems = new[] { Auto("groupItem0"), Auto("groupItem1"), Auto("groupItem2") };

			// Touch objects: a delegate, a message to its target (the lone layout goes down 2000),
			// and one that acts once, on touch-down (it comes back).
			NGUITouchObject touch = Add<NGUITouchObject>("touchObject");
			touch.soundSound = sceneSound;
			touch.onObjectTouchUpMethod = () => Debug.Log("Touch Up");
			NGUITouchObject send = Add<NGUITouchObject>("touchSend");
			send.soundSound = sceneSound;
			send.target = one.gameObject;
			send.functionUpName = "Hide";
			NGUITouchObject once = Add<NGUITouchObject>("touchOnce");
			once.soundSound = sceneSound;
			once.target = one.gameObject;
			once.functionDownName = "Show";
			once.m_bUseUp = false;
			once.m_bJustOneClick = true;

			// Blinking: a texture swap and a label whose text comes from the text table.
			BelnoniaBlinkObject blink = Add<BelnoniaBlinkObject>("blinkObject");
			blink.m_textureOne = Tex("blinkOn");
			blink.m_textureTwo = Tex("blinkOff");
			NGUIBlinkObject label = Add<NGUIBlinkObject>("lbBlink");
			label.m_label = Get<UILabel>(label.gameObject);
			label.multiLanguage = Get<NGUIMultiLanguage>(label.gameObject);
			label.multiLanguage.m_label = label.m_label;
			Wire(label.multiLanguage);

			// Language art and a number.
			Add<BelnoniaTextObject>("textObject").m_textureEnKrCh = Texs("textObject_en", "textObject_kr");
			Add<ChangeLanguageTexture>("languageTexture").m_textures = Texs("languageTexture_en", "languageTexture_kr");
			Number(Auto("textureNum"), 1234);

			// Wall-clock timers: a 5 s countdown on a label that ends on "Finish!", and a 75 s one
			// in sprite digits (ones digit first) that starts over.
			NGUITimeItem time = Add<NGUITimeItem>("timeItem");
			time.m_nTime = 5;
			time.m_bUseGage = false;
			time.m_bRemoveItem = false;
			time.m_bShowStayFinishedTitle = true;
			time.m_lbTime = Add<UILabel>("lbTime", time.gameObject);
			time.OnItemTimerEndMethod = () => Debug.Log("Time Item End");
			NGUITimeItem digits = Add<NGUITimeItem>("timeItemDigits");
			digits.m_nTime = 75;
			digits.m_bUseGage = false;
			digits.m_bUseTextByLable = false;
			digits.m_bLoop = true;
			digits.m_strSaveItemName = "timeItem_2";
			digits.m_strSaveItemPasuseName = "timeItemPause_2";
			digits.m_strSaveItemFinishedName = "timeItemFinished_2";
			digits.m_spriteDay = Sprites(digits.gameObject, "d0", "d1");
			digits.m_spriteHour = Sprites(digits.gameObject, "h0", "h1");
			digits.m_spriteMinute = Sprites(digits.gameObject, "m0", "m1");
			digits.m_spriteSecond = Sprites(digits.gameObject, "s0", "s1");
			digits.m_spriteSeparator = Sprites(digits.gameObject, "sepS", "sepM", "sepH", "sepD");
			digits.m_strNumberTextureName = new[] { "num_0", "num_1", "num_2", "num_3", "num_4", "num_5", "num_6", "num_7", "num_8", "num_9" };
			digits.m_strSeparatorTextureName = new[] { "sep_s", "sep_m", "sep_h", "sep_d" };
			digits.m_strAlphaName = "alpha";
			digits.OnItemTimerEndMethod = () => Debug.Log("Time Item Digits End");

			// Effects: one linked to another for speed changes, one that removes itself at once.
			NcDetachObject.Create(Auto("effect"), Auto("effectLink"));
			Add<NcDontActive>("tempEffect");

			Add<NGUIBackActionAndReview>("NGUIBackActionAndReview");
		}

		/// <summary>A BelnoniaSprite on the test atlas showing first, with animation 0.</summary>
		static void Sprite(BelnoniaSprite s, string first, params string[] frames)
		{
			s.texturePackerConfigName = "testAtlas";
			s.spriteMaterial = new Material { name = s.name };
			s.m_strFirstShowImageName = first;
			s.m_strAnimationNames_0 = frames;
			Wire(s);
		}

		static UISprite[] Sprites(GameObject parent, params string[] names)
		{
			return System.Array.ConvertAll(names, n => Add<UISprite>(n, parent));
		}

		/// <summary>The launch through NGUILoadingAndSettings: settings applied, then `test` after 1.2 s.</summary>
		static void NguiLoading()
		{
			MainCamera();
			NGUILoadingAndSettings settings = Add<NGUILoadingAndSettings>("NGUILoadingAndSettings");
			settings.STORE_TYPE = StoreType.PlayStore;
			settings.PAYED_APP = PayedType.No;
			settings.m_strMoveSceneName = "test";
		}
	}
}
