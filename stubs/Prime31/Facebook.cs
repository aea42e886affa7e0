// Stand-in for Prime31's Facebook plug-in (Facebook, FacebookAndroid, FacebookManager): signs in only with a profile
// from the host or a test and answers the game's graph calls from it a frame later, shaped like Graph API v1 replies.
using System;
using System.Collections;
using System.Collections.Generic;
using P31RestKit;
using UnityEngine;

namespace Prime31
{
	public static class FacebookManager
	{
		public static event Action sessionOpenedEvent;
		public static event Action<string> loginFailedEvent;

		internal static void SessionOpened()
		{
			if (sessionOpenedEvent != null)
			{
				sessionOpenedEvent();
			}
		}

		internal static void LoginFailed(string error)
		{
			if (loginFailedEvent != null)
			{
				loginFailedEvent(error);
			}
		}

		internal static void Clear()
		{
			sessionOpenedEvent = null;
			loginFailedEvent = null;
		}
	}

	public static class FacebookAndroid
	{
		public static void init(bool printDebug)
		{
			// In this stub, init only prints a line, whereas the plug-in's init sets up the native
			// Facebook SDK.
			Facebook.Say("init");
		}

		public static void logout()
		{
			Facebook.Say("logout");
			Facebook.instance.session = false;
			Facebook.instance.permissions.Clear();
		}

		public static bool isSessionValid()
		{
			return Facebook.instance.session;
		}

		public static string getAccessToken()
		{
			return Facebook.instance.accessToken;
		}

		public static List<object> getSessionPermissions()
		{
			return new List<object>(Facebook.instance.permissions);
		}

		/// <summary>Opens the session when a profile was given (sessionOpenedEvent), else fails (loginFailedEvent).</summary>
		public static void loginWithReadPermissions(string[] permissions)
		{
			Facebook fb = Facebook.instance;
			Facebook.Say("login " + string.Join(",", permissions));
			// In this stub, login succeeds or fails at once, depending only on whether a profile
			// exists, whereas the plug-in shows Facebook's own login screen.
			if (fb.profile == null)
			{
				Facebook.Say("login failed: no account");
				FacebookManager.LoginFailed("no Facebook account on this device");
				return;
			}
			fb.session = true;
			fb.Grant(permissions);
			FacebookManager.SessionOpened();
		}

		/// <summary>The audience is the game's FacebookSessionDefaultAudience, which the stand-ins cannot see.</summary>
		public static void reauthorizeWithPublishPermissions(string[] permissions, object audience)
		{
			Facebook.Say("reauthorize " + string.Join(",", permissions) + " for " + audience);
			if (Facebook.instance.session)
			{
				Facebook.instance.Grant(permissions);
			}
		}

		public static void showDialog(string dialogType, Dictionary<string, string> options)
		{
			List<string> shown = new List<string>();
			if (options != null)
			{
				foreach (KeyValuePair<string, string> option in options)
				{
					shown.Add(option.Key + "=" + option.Value);
				}
			}
			// In this stub, the dialog is only printed with its options, whereas the plug-in opens
			// a Facebook dialog for the user.
			Facebook.Say("dialog " + dialogType + " " + string.Join(" ", shown));
		}
	}

	public class Facebook
	{
		static readonly Facebook s_instance = new Facebook();

		internal FacebookProfile profile;
		internal bool session;
		internal readonly List<object> permissions = new List<object>();
		string m_appId;
		string m_appAccessToken;

		public static Facebook instance
		{
			get { return s_instance; }
		}

		public string accessToken
		{
			// In this stub, the token is built from the profile's id, not issued by Facebook.
			get { return session ? "user-token-" + profile.me.id : null; }
		}

		/// <summary>Set by getAppAccessToken.</summary>
		public string appAccessToken
		{
			get { return m_appAccessToken; }
		}

		/// <summary>The account to sign in with (null: none); the session starts closed.</summary>
		public static void SetProfile(FacebookProfile p)
		{
			s_instance.profile = p;
			s_instance.session = false;
			s_instance.permissions.Clear();
			s_instance.m_appId = null;
			s_instance.m_appAccessToken = null;
		}

		/// <summary>A fresh start: no account, no session, no one listening to FacebookManager.</summary>
		public static void Reset()
		{
			SetProfile(null);
			FacebookManager.Clear();
			FacebookReplies.Reset();
		}

		internal static void Say(string what)
		{
			Engine.Output("facebook: " + what);
		}

		internal void Grant(string[] granted)
		{
			foreach (string permission in granted)
			{
				if (!permissions.Contains(permission))
				{
					permissions.Add(permission);
				}
			}
		}

		public void graphRequest(string path, Action<string, object> completion)
		{
			get(path, completion);
		}

		/// <summary>Answers me, {id}, me/friends, {user}/scores and {app id}/scores.</summary>
		public void get(string path, Action<string, object> completion)
		{
			// In this stub, every graph request is answered from the in-memory profile, with no
			// network call.
			Say("get " + path);
			if (!session)
			{
				Answer(completion, "no open session", null);
				return;
			}
			RestPath rest = new RestPath(path);
			string[] s = rest.segments;
			if (s.Length == 1 && profile.Find(Id(s[0])) != null)
			{
				Answer(completion, null, User(profile.Find(Id(s[0]))));
			}
			else if (s.Length == 2 && s[1] == "friends" && Id(s[0]) == profile.me.id)
			{
				ArrayList data = new ArrayList();
				foreach (FacebookUser friend in profile.friends)
				{
					Hashtable entry = User(friend);
					if (friend.installed)
					{
						entry["installed"] = true;
					}
					data.Add(entry);
				}
				Answer(completion, null, Data(data));
			}
			else if (s.Length == 2 && s[1] == "scores" && s[0] == m_appId)
			{
				List<FacebookUser> users = new List<FacebookUser>(profile.friends);
				users.Insert(0, profile.me);
				users.RemoveAll(u => !profile.scores.ContainsKey(u.id));
				users.Sort((a, b) => profile.scores[b.id].CompareTo(profile.scores[a.id]));
				ArrayList data = new ArrayList();
				foreach (FacebookUser user in users)
				{
					data.Add(Score(user));
				}
				Answer(completion, null, Data(data));
			}
			else if (s.Length == 2 && s[1] == "scores" && profile.Find(Id(s[0])) != null)
			{
				FacebookUser user = profile.Find(Id(s[0]));
				ArrayList data = new ArrayList();
				if (profile.scores.ContainsKey(user.id))
				{
					data.Add(Score(user));
				}
				Answer(completion, null, Data(data));
			}
			else
			{
				Answer(completion, "unknown graph path: " + path, null);
			}
		}

		/// <summary>The parameters (access tokens) are not checked: answered as get(path).</summary>
		public void get(string path, Dictionary<string, object> parameters, Action<string, object> completion)
		{
			get(path, completion);
		}

		public void getScores(string userId, Action<string, object> completion)
		{
			get(userId + "/scores", completion);
		}

		/// <summary>Stores the score as the user's score in this game; answers true.</summary>
		public void postScore(string userId, int score, Action<string, object> completion)
		{
			Say("post score " + score + " for " + userId);
			if (!session)
			{
				Answer(completion, "no open session", null);
				return;
			}
			profile.scores[Id(userId)] = score;
			Answer(completion, null, true);
		}

		public void postImage(byte[] image, string message, Action<string, object> completion)
		{
			Post("post image (" + (image == null ? 0 : image.Length) + " bytes) " + message, message, completion);
		}

		public void postMessage(string message, Action<string, object> completion)
		{
			Post("post " + message, message, completion);
		}

		public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completion)
		{
			Post("post " + message + " link=" + link + " name=" + linkName + " picture=" + linkToImage + " caption=" + caption, message, completion);
		}

		/// <summary>Remembers appId as the game's: its scores are the ones {app id}/scores lists.</summary>
		public void getAppAccessToken(string appId, string appSecret, Action<string> completion)
		{
			// In this stub, appSecret is ignored and no request is made; the plug-in sends the id
			// and secret to Facebook to obtain an app token.
			Say("app access token for " + appId);
			m_appId = appId;
			m_appAccessToken = session ? appId + "|app-token" : null;
			Deliver(() => completion(m_appAccessToken));
		}

		/// <summary>A score parameter posted to {id}/scores is stored; every post with a session answers true.</summary>
		public void post(string path, Dictionary<string, object> parameters, Action<string, object> completion)
		{
			Say("post to " + path);
			if (!session)
			{
				Answer(completion, "no open session", null);
				return;
			}
			string[] s = new RestPath(path).segments;
			object score;
			if (s.Length == 2 && s[1] == "scores" && parameters != null && parameters.TryGetValue("score", out score))
			{
				profile.scores[Id(s[0])] = (int)Convert.ToDouble(score);
			}
			Answer(completion, null, true);
		}

		void Post(string what, string message, Action<string, object> completion)
		{
			Say(what);
			if (!session)
			{
				Answer(completion, "no open session", null);
				return;
			}
			profile.posts.Add(message);
			Hashtable result = new Hashtable();
			result["id"] = profile.me.id + "_" + profile.posts.Count;
			Answer(completion, null, result);
		}

		string Id(string id)
		{
			return id == "me" ? profile.me.id : id;
		}

		static Hashtable User(FacebookUser user)
		{
			Hashtable entry = new Hashtable();
			entry["id"] = user.id;
			entry["name"] = user.name;
			return entry;
		}

		static Hashtable Data(ArrayList data)
		{
			Hashtable result = new Hashtable();
			result["data"] = data;
			return result;
		}

		Hashtable Score(FacebookUser user)
		{
			Hashtable application = new Hashtable();
			application["id"] = m_appId ?? "";
			Hashtable entry = new Hashtable();
			entry["user"] = User(user);
			entry["score"] = profile.scores[user.id];
			entry["application"] = application;
			return entry;
		}

		static void Answer(Action<string, object> completion, string error, object result)
		{
			if (error != null)
			{
				Say("error: " + error);
			}
			Deliver(() => completion(error, result));
		}

		/// <summary>Completions run on the next frame, as a request's reply arrives after it is sent.</summary>
		static void Deliver(Action call)
		{
			FacebookReplies.Later(call);
		}
	}

	/// <summary>Where the replies wait for their frame: an object kept across scenes.</summary>
	class FacebookReplies : MonoBehaviour
	{
		static FacebookReplies s_replies;

		internal static void Later(Action call)
		{
			if (s_replies == null)
			{
				GameObject go = new GameObject("FacebookReplies");
				DontDestroyOnLoad(go);
				s_replies = go.AddComponent<FacebookReplies>();
			}
			s_replies.StartCoroutine(Reply(call));
		}

		internal static void Reset()
		{
			s_replies = null;
		}

		/// <summary>What a completion throws is logged, as for a plug-in's callback.</summary>
		static IEnumerator Reply(Action call)
		{
			yield return null;
			try
			{
				call();
			}
			catch (Exception e)
			{
				Debug.LogError(e.GetType().Name + ": " + e.Message + " in a Facebook completion");
			}
		}
	}
}
