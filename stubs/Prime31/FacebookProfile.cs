// Stand-in data for Facebook: the account the Facebook stand-in signs in with, given by the host or a test.
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Prime31
{
	public class FacebookUser
	{
		public string id;
		public string name;
		/// <summary>Whether the game is installed for this friend.</summary>
		public bool installed;
	}

	public class FacebookProfile
	{
		public FacebookUser me = new FacebookUser();
		public List<FacebookUser> friends = new List<FacebookUser>();
		/// <summary>This game's score per user id.</summary>
		public Dictionary<string, int> scores = new Dictionary<string, int>();
		/// <summary>The messages posted, in order.</summary>
		public List<string> posts = new List<string>();

		/// <summary>Reads {"me": {id, name}, "friends": [{id, name, installed}], "scores": {id: score}}.</summary>
		public static FacebookProfile Load(string path)
		{
			Hashtable json = MiniJSON.jsonDecode(File.ReadAllText(path)) as Hashtable;
			if (json == null)
			{
				throw new InvalidDataException("not a Facebook profile (a JSON object): " + path);
			}
			FacebookProfile profile = new FacebookProfile();
			profile.me = User(json["me"] as Hashtable);
			ArrayList friends = json["friends"] as ArrayList;
			if (friends != null)
			{
				foreach (object friend in friends)
				{
					profile.friends.Add(User(friend as Hashtable));
				}
			}
			Hashtable scores = json["scores"] as Hashtable;
			if (scores != null)
			{
				foreach (DictionaryEntry score in scores)
				{
					profile.scores[score.Key.ToString()] = (int)System.Convert.ToDouble(score.Value);
				}
			}
			return profile;
		}

		static FacebookUser User(Hashtable json)
		{
			if (json == null)
			{
				throw new InvalidDataException("a Facebook user needs an id and a name");
			}
			FacebookUser user = new FacebookUser();
			user.id = json["id"] == null ? null : json["id"].ToString();
			user.name = json["name"] == null ? null : json["name"].ToString();
			user.installed = json["installed"] is bool && (bool)json["installed"];
			if (string.IsNullOrEmpty(user.id) || string.IsNullOrEmpty(user.name))
			{
				throw new InvalidDataException("a Facebook user needs an id and a name");
			}
			return user;
		}

		/// <summary>Me or one of my friends, by id; null for anyone else.</summary>
		public FacebookUser Find(string id)
		{
			if (me.id == id)
			{
				return me;
			}
			foreach (FacebookUser friend in friends)
			{
				if (friend.id == id)
				{
					return friend;
				}
			}
			return null;
		}
	}
}
