// The round `ingame`: the player at the seat, the proctor walking the aisle between its ends, four
// NPC rows, the round timer and combo gauge, the touch area, the fork quiz and the dialogs, wired as
// InGame's fields name them. The aisle runs along x: the seat at 0, the error zones to ±300, the
// ends at ±600 (±700 in a warning); the proctor comes in from the right at 1000.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static readonly string[] InGameTexts = { "No tickets left.", "Jaesu", "Makdung", "Grand", "Sight", "Agility", "Feel" };

		static GameObject Place(string name, float x, float y = 0, float z = 400)
		{
			GameObject go = Auto(name);
			go.transform.position = new Vector3(x, y, z);
			return go;
		}

		/// <summary>A model whose random animations play one after another, by percentage.</summary>
		static BelnoniaNPCRandAnimation Low(string name, GameObject parent, string[] clips, int[] percentages, bool autoStart = true)
		{
			BelnoniaNPCRandAnimation low = Add<BelnoniaNPCRandAnimation>(name, parent);
			low.m_strAnimationName = clips;
			low.m_nAnimationPercentage = percentages;
			low.m_bAutoStart = autoStart;
			foreach (string c in clips) Clip(low.gameObject, c, 1f);
			return low;
		}

		/// <summary>An object that blinks between two textures while told to, else shows nothing.</summary>
		static GameObject Blink(GameObject go, Texture2D one, Texture2D two)
		{
			BelnoniaBlinkObject blink = go.AddComponent<BelnoniaBlinkObject>();
			blink.m_bAutoBlink = false;
			blink.m_textureOne = one;
			blink.m_textureTwo = two;
			Wire(blink);
			return go;
		}

		static void InGameScene()
		{
			// First, so that its Start, which takes the consumables, runs before the player's, which
			// shows them.
			InGame round = Add<InGame>("InGame");
			GameObject cam = MainCamera();
			for (int i = 1; i <= 5; i++) Clip(cam, "cameraShake_" + i, 0.5f);
			GameObject uiCam = Auto("uiCamera");
			uiCam.AddComponent<Camera>();
			Texts("text", InGameTexts);
			NGUISound soundNormal = Sound("soundNormal", 16);

			// The aisle.
			Place("goSeatPos", 0);
			Place("goJaesuCenterPos", 0);
			Place("goLeftStartPos", -600);
			Place("goRightStartPos", 600);
			Place("goLeftErrorPos", -300);
			Place("goRightErrorPos", 300);
			Place("goLeftStartPosWarning", -700);
			Place("goRightStartPosWarning", 700);
			GameObject[] cheating = { Place("goCheatingPos0", 0), Place("goCheatingPos1", -60), Place("goCheatingPos2", 60),
				Place("goCheatingPos3", 0, 0, 380), Place("goCheatingPos4", 0, 40) };

			// The player: the cheat paper and the fork item follow it.
			GameObject jaesu = Place("goJaeSu", 0);
			JaesuMovement movement = jaesu.AddComponent<JaesuMovement>();
			movement.m_goCheatingPos = cheating;
			movement.m_goJaesuLow = Low("goJaesuLow", jaesu, new[] { "jaesu_idle", "jaesu_look" }, new[] { 70, 30 }, false).gameObject;
			movement.m_goJaesuBody = Auto("goJaesuBody", jaesu);
			Wire(movement);
			foreach (string name in new[] { "goFollower", "goFollowerFork" })
			{
				BelnoniaFollower follower = jaesu.AddComponent<BelnoniaFollower>();
				follower.m_goFollower = Auto(name);
				follower.m_txtureFollower = Tex(name == "goFollower" ? "txtureFollower" : "txtureFork");
				follower.m_txtureAlpha = Tex("txtureAlpha");
				follower.m_fOffsetY = 30;
			}

			// The proctor.
			GameObject proctor = Place("goProctor", 1000, 0, 300);
			ProctorMovement walk = proctor.AddComponent<ProctorMovement>();
			walk.m_nVisiblePer = new[] { 30, 35, 40, 45, 50, 55, 60, 65 };
			walk.m_nTurnningPer = new[] { 2, 3, 4, 5, 6, 7, 8, 10 };
			walk.m_goProctorLow = Low("goProctorLow", proctor, new[] { "proctor_walk" }, new[] { 100 }).gameObject;
			walk.m_goWow = Blink(Auto("goWow", proctor), Tex("goWowOne"), Tex("goWowTwo"));
			Wire(walk);

			for (int i = 0; i < 4; i++)
				Low("goNumber" + new[] { "One", "Two", "Three", "Four" }[i] + "Low", null,
					new[] { "npc_write", "npc_think", "npc_stretch" }, new[] { 50, 30, 20 });

			// The round timer, 60 s, and the combo gauge, which empties unless held.
			BelnoniaNumberTimer timer = Add<BelnoniaNumberTimer>("goTimer");
			timer.m_fPlayTimeOrTotalScore = 60;
			Wire(timer, true);
			BelnoniaGageTimer gage = Add<BelnoniaGageTimer>("goComboGage");
			gage.m_bReverse = true;
			gage.m_fReverseStartLocalScale = 0;
			gage.m_fEndingSoundTime = 0.2f;

			// The touch area, which blinks the effect texture of the stage reached, and the warning.
			GameObject effect = Auto("goEffect");
			Wire(effect.AddComponent<BelnoniaObjectTouch>());
			round.m_effectOne = Texs("effectOne0", "effectOne1", "effectOne2", "effectOne3", "effectOne4");
			round.m_effectTwo = Texs("effectTwo0", "effectTwo1", "effectTwo2", "effectTwo3", "effectTwo4");
			Blink(effect, round.m_effectOne[0], round.m_effectTwo[0]);
			Blink(Auto("goWarning"), Tex("goWarningOne"), Tex("goWarningTwo"));
			Get<TweenAlpha>(Hidden(Auto("goFirstWarning")));
			Hidden(Auto("goHeart"));
			Hidden(Add<UILabel>("lbDistanse").gameObject);

			// Numbers, buttons and the quiz: four panels of four boxes, one of them right.
			foreach (string name in new[] { "goScore", "goBestScore", "goCombo" }) Number(Auto(name));
			Button(Auto("goPauseBtn"));
			Get<NGUIShowAndHide>(Button(Auto("goBtFork")).gameObject);
			GameObject quiz = Auto("goMultiChoice");
			Clip(quiz, "showMultiChoice", 0.5f);
			Clip(quiz, "hideMultiChoice", 0.5f);
			string[] boxes = { "One", "Two", "Three", "Four" };
			foreach (string n in boxes)
			{
				MultiChoiceMgr panel = Add<MultiChoiceMgr>("goMultiChoice" + n, quiz);
				Add<UISprite>("goCorrect", panel.gameObject);
				foreach (string b in boxes)
				{
					UICheckbox box = Add<UICheckbox>("goCheck" + b, panel.gameObject);
					box.radioButtonRoot = panel.gameObject;
					box.eventReceiver = panel.gameObject;
					box.functionName = "OnClick" + b;
				}
				Wire(panel, true);
			}

			// The pop-up, whose clip ends by telling InGame and clearing itself, and the running man,
			// whose run lets the proctor walk on.
			UISprite pop = Add<UISprite>("popSprite");
			Clip(pop.gameObject, "popDialog", 1f, 0.9f, "EndAnimation", 0.95f, "SetAlpha");
			Clip(pop.gameObject, "popDialogStop", 1.5f, 1.4f, "EndAnimation", 1.45f, "SetAlpha");
			StartMgr popMgr = pop.gameObject.AddComponent<StartMgr>();
			popMgr.m_sprite = pop;
			Wire(popMgr);
			UISprite runner = Add<UISprite>("goRunningMan");
			runner.spriteName = "runningMan";
			Clip(runner.gameObject, "runningMan", 3f, 2.9f, "EndRunningAnim");
			StartMgr runMgr = runner.gameObject.AddComponent<StartMgr>();
			runMgr.m_sprite = runner;
			Wire(runMgr);

			Clip(Add<UISprite>("goStart").gameObject, "startCount", 0.9f);
			Clip(Add<UISprite>("goTimeOver").gameObject, "timeOver", 1f);
			Clip(Engine.FindAny("goCombo"), "combo", 0.3f);
			Clip(Auto("goCritical"), "critical", 1f);
			foreach (string name in new[] { "goPause", "goAlert" })
			{
				GameObject dialog = Auto(name);
				Clip(dialog, "pauseIn", 0.3f);
				Clip(dialog, "pauseOut", 0.3f);
			}
			Add<UILabel>("lbHaveNotTicket", Engine.FindAny("goAlert"));
			GameObject info = Auto("goCharacterInfo");
			Clip(info, "characterInfo", 2f);
			foreach (string name in new[] { "lbName", "lbLevel", "lbSight", "lbAgility", "lbFeel" }) Add<UILabel>(name, info);
			UIPanel view = Add<UIPanel>("scoreView");
			Add<UISprite>("plusScore", view.gameObject);

			// The round's own fields.
			round.soundNormal = soundNormal;
			round.soundBG = Sound("soundBG", 5);
			round.soundJaesu = Sound("soundJaesu", 4);
			round.soundBaby = Sound("soundBaby", 4);
			round.soundGrand = Sound("soundGrand", 4);
			round.soundProctor = Sound("soundProctor", 1, 6, 2, 4, 19);
			round.m_goCheatingPos = cheating;
			round.m_uiCamera = uiCam.GetComponent<Camera>();
			round.m_fPenaltySocre = 300;
			Wire(round);
		}
	}
}
