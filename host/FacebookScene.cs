// The scene `facebook`: the Facebook sign-in page with its OnGUI buttons (NGUIFacebookUIManager),
// the state and user labels, and a touch on BelnoniaObjectTouch that opens the hub.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void FacebookScene()
		{
			MainCamera();
			NGUIText text = Texts("text", "Connecting to Facebook...", "Logged in. Loading your profile...",
				"Asking to post for you...", "Ready.");
			// The launch screen marks every start so; the hub fetches the rankings only after it.
			PlayerPrefs.SetInt("LoadGame", -1);

			// The user's photo goes to no texture here: the hub loads it with the friends' photos.
			NGUIFacebook facebook = Add<NGUIFacebook>("NGUIFacebook");
			facebook.m_strAppID = "200200200200";
			facebook.m_strSecretCode = "app-secret";
			facebook.m_ttPhotoDefault = Tex("ttPhotoDefault");
			facebook.m_text = text;
			facebook.m_facebookEventListener = Add<FacebookEventListener>("facebookEventListener");
			facebook.m_bUseFacebookScore = true;

			NGUIFacebookUIManager ui = Add<NGUIFacebookUIManager>("NGUIFacebookUIManager");
			ui.m_nguiFacebook = facebook;
			Wire(ui);

			BelnoniaObjectTouch touch = Add<BelnoniaObjectTouch>("BelnoniaObjectTouch");
			touch.m_bHaveMoveScene = true;
			touch.m_strMoveSceneName = "result";
			Wire(touch);
		}
	}
}
