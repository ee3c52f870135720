/*
 * Wraps one user, or a list of users, as a SimpleJSON node that the online service can fill in.
 * Constructors start from a default JSON built from acceptedFields, then ArcadeRecord.setData
 * merges parsed data and updates the serialized _userName and _userID through ref. Find, Update
 * and findUser run ArcadeUser.findOne as a coroutine on the scene's AppStateManager and report
 * through a callback. A record is either a single user, with its fields in j_data, or a collection
 * held in s_data, as isCollection shows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

[System.Serializable]
public class UserRecord : JSONNode 
{
	public enum userState {Local, Registered};
	
	private AppStateManager stub;
	
	private string currentLevel;
	
	public JSONNode j_data;
	private List<UserRecord> s_data = new List<UserRecord>();
	private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();
	public bool isCollection = false;
	public string saveJSON;
	
	/// <summary>
	/// Each key that the record keeps, with its default value: an empty object, or a default
	/// string, bool or int.
	/// </summary>
	public static Dictionary<string, object> acceptedFields = new Dictionary<string, object>() 
	{
		{"_plays", SimpleJSON.JSON.Parse("{}")},
		{"_world_relationships", SimpleJSON.JSON.Parse ("{}")},
		{"_follows", SimpleJSON.JSON.Parse ("{}")},
		{"favorites", SimpleJSON.JSON.Parse("{}")},
		{"userStats", SimpleJSON.JSON.Parse("{}")},
		{"password", default(string)},
		{"_id", default(string)},
		{"userEmail", default(string)},
		{"userName", default(string)},
		{"updatedAt", default(string)},
		{"createdAt", default(string)},
		{"userGender", default(string)},
		{"userDOB", default(string)},
		{"userStatus", default(string)},
		{"userAvatar", default(string)},
		{"userAge", default(bool)},
		{"userRole", default(int)},
		{"registered", default(bool)}
	};
	
	
	public UserRecord()
	{
		string outStr = ArcadeRecord.defaultValues(ref acceptedFields);
		j_data = SimpleJSON.JSON.Parse(outStr);
	}
	
	public UserRecord(string s)
	{
		// Strips the quotes that surround a JSON string value so that setData gets the raw JSON
		// text.
		string json_s = s.Trim('"');
		string outStr = ArcadeRecord.defaultValues(ref acceptedFields);
		j_data = SimpleJSON.JSON.Parse(outStr);
		ArcadeRecord.setData <UserRecord>(json_s, ref j_data, ref s_data, ref acceptedFields, ref isCollection, ref _userName, ref _userID, false);	
	}

	/// <summary>
	/// setData updates this field by ref, and the _id setter keeps it equal to j_data["_id"].
	/// </summary>
	[SerializeField] private string _userID;
	public string _id {
		get { return _userID; }
		set { 
			j_data["_id"] = value;
			_userID = value;
		}
	}
	
	[SerializeField] private string _userName;
	public string userName {
		get { return _userName; }
		set { 
			j_data["userName"] = value;
			_userName = value;
		}
	}
	
	public string userAvatar {
		get { return j_data["userAvatar"]; }
		set { j_data["userAvatar"] = value; }
	}

	public JSONNode favorites { get { return j_data["favorites"]; } }
	public JSONNode _follows { get { return j_data["_follows"]; } }
	public JSONNode follows { get { return j_data["_follows"]["follows"]; } }
	public JSONNode followers { get { return j_data["_follows"]["followers"]; } }
	
	public string userEmail {
		get { return j_data["userEmail"]; }
		set { j_data["userEmail"] = value; }
	}
	
	/// <summary>
	/// Returns 0 for a collection or when there is no "created" list. Otherwise it returns the
	/// number of worlds in that list.
	/// </summary>
	public int worldsCreated {
		get {
			if (isCollection == true)
			{
				return 0;
			}
			if (j_data["_world_relationships"]["created"] != null)
			{
				return j_data["_world_relationships"]["created"].Count;
			}
			else
			{
				return 0;
			}
		}
	}

	public JSONArray worldsArray {
		get {
			if (j_data["_world_relationships"]["created"] != null)
			{
				return j_data["_world_relationships"]["created"].AsArray;
			}
			else
			{
				JSONArray arr = SimpleJSON.JSON.Parse("[]").AsArray;
				return arr;
			}
		}
	}

	public int Count
	{
		// A single user record reports 0 here, even though it holds data in j_data.
		get { return isCollection ? s_data.Count : 0; }
	}

	public override JSONNode this[int key]
	{
		get { return s_data[key]; }
		// The "as" cast stores null if the node is not a UserRecord.
		set { s_data[key] = value as UserRecord; }
	}

	public override JSONNode this[string aKey]
	{
		get { return j_data[aKey]; }
		set { j_data[aKey] = value; }
	}
	
	/// <summary>
	/// Needs a scene object named AppStateManager, and passes the found record or null to the
	/// callback.
	/// </summary>
	public static void findUser(string userID, Action<UserRecord> callback)
	{
		AppStateManager stub = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
		stub.StartCoroutine<bool>(ArcadeUser.findOne(userID, (found) => 
		{
			if (found != null)
			{
				callback(found);
			}
			else
			{
				callback(null);
			}
		}));
	}
	
	public void Find(string userID, Action<bool> callback)
	{
		if (stub == null) {stub = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();}
		// Saves the current JSON into saveJSON before the lookup replaces j_data.
		saveJSON = ToJSON(0);
		
		stub.StartCoroutine<bool>(ArcadeUser.findOne(userID, (found) => 
		{
			if (found != null)
			{
				ArcadeRecord.setData <UserRecord> (found.ToJSON(0), ref j_data, ref s_data, ref acceptedFields, ref isCollection, ref _userName, ref _userID, false);	
				callback(true);
			}
			else
			{
				callback(false);
			}
		}));
	}
	
	/// <summary>
	/// Escapes backslash, quote and control characters for JSON output. For example, the text a"b
	/// becomes a\"b, and a newline becomes \n.
	/// </summary>
	static new internal string Escape(string aText)
	{
		string result = string.Empty;
		foreach(char c in aText)
		{
			switch(c)
			{
				case '\\' : result += "\\\\"; break; 
				case '\"' : result += "\\\""; break; 
				case '\n' : result += "\\n"; break;
				case '\r' : result += "\\r"; break;
				case '\t' : result += "\\t"; break;
				case '\b' : result += "\\b"; break;
				case '\f' : result += "\\f"; break;
				default   : result += c; break;
			}
		}
		return result;
	}
	
	public override string ToJSON(int prefix)
	{
		// Ignores prefix and returns the JSON text of j_data.
		return string.Format("{0}",j_data.ToString());
	}
	
	public bool registeredUser ()
	{
		// Only the exact string "True" counts, which is the form that bool.ToString writes.
		if (j_data["registered"] == "True")
		{
			return true;
		}
		return false;
	}
	
	public void Update(Action<bool> callback)
	{
		if (stub == null) {stub = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();}
		// Refreshes this record from the service using its own _id, and overwrites local edits.
		stub.StartCoroutine(ArcadeUser.findOne(_id, (found) => 
		{
			if (found != null)
			{
				ArcadeRecord.setData <UserRecord> (found.ToJSON(0), ref j_data, ref s_data, ref acceptedFields, ref isCollection, ref _userName, ref _userID, false);
				callback(true);
			}
			else
			{
				callback(false);
			}
		}));
	}
	/// <summary>
	/// True when the logged-in player's follows list holds this user's id.
	/// </summary>
	public bool followedIt
	{
		get { return AppStateManager.loggedInUserID != null && ListHas(AppStateManager.loggedInUserRecord.follows, _id); }
	}

	/// <summary>
	/// Ids of the worlds in this user's plays, newest first as the service lists them, each once.
	/// </summary>
	public JSONArray recentlyPlayed
	{
		get
		{
			JSONArray worlds = new JSONArray();
			JSONNode plays = j_data["_plays"];
			for (int i = 0; i < plays.Count; i++)
			{
				string world = plays[i]["world"];
				if (world != null && !ListHas(worlds, world))
				{
					worlds.Add(world);
				}
			}
			return worlds;
		}
	}

	/// <summary>
	/// Follows this user, or stops following when the logged-in player already does: the player's
	/// follows list and this user's followers list are saved, each in its own record, and the
	/// callback hears true once both saves succeed.
	/// </summary>
	public void Follow(Action<bool> callback)
	{
		UserRecord me = AppStateManager.loggedInUserRecord;
		bool follow = !followedIt;
		SaveFollows(me, ListWith(me.follows, _id, follow), ListWith(me.followers, null, false), (bool savedMe) =>
		{
			if (!savedMe)
			{
				callback(false);
				return;
			}
			me.stub.saveLoggedInUser();
			SaveFollows(this, ListWith(follows, null, false), ListWith(followers, me._id, follow), callback);
		});
	}

	/// <summary>
	/// Adds the world to this user's favorites, or takes it out when it is there, saves the list
	/// and tells the callback whether the save succeeded.
	/// </summary>
	public void Favorite(string worldID, Action<bool> callback)
	{
		JSONArray list = ListWith(favorites, worldID, !ListHas(favorites, worldID));
		SaveFields(this, "{\"_id\":\"" + _id + "\",\"favorites\":" + list.ToJSON(0) + "}", (bool saved) =>
		{
			if (saved)
			{
				stub.saveLoggedInUser();
			}
			callback(saved);
		});
	}

	static void SaveFollows(UserRecord user, JSONArray follows, JSONArray followers, Action<bool> callback)
	{
		SaveFields(user, "{\"_id\":\"" + user._id + "\",\"_follows\":{\"follows\":" + follows.ToJSON(0) + ",\"followers\":" + followers.ToJSON(0) + "}}", callback);
	}

	/// <summary>
	/// Sends only the given fields; the service keeps the others and answers with the whole
	/// record, which replaces this one's data. Runs on the scene's AppStateManager.
	/// </summary>
	static void SaveFields(UserRecord user, string json, Action<bool> callback)
	{
		user.stub = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
		user.stub.StartCoroutine(ArcadeUser.SaveUser(json, (found) =>
		{
			if (found == null)
			{
				callback(false);
				return;
			}
			ArcadeRecord.setData <UserRecord> (found.ToJSON(0), ref user.j_data, ref user.s_data, ref acceptedFields, ref user.isCollection, ref user._userName, ref user._userID, true);
			callback(true);
		}));
	}

	/// <summary>
	/// True when the JSON list holds the id as one of its items.
	/// </summary>
	internal static bool ListHas(JSONNode list, string id)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if ((string)list[i] == id)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A copy of the list without the id, with it added at the end when include is true. A missing
	/// list reads as empty.
	/// </summary>
	internal static JSONArray ListWith(JSONNode list, string id, bool include)
	{
		JSONArray result = new JSONArray();
		for (int i = 0; i < list.Count; i++)
		{
			if ((string)list[i] != id)
			{
				result.Add(list[i]);
			}
		}
		if (include)
		{
			result.Add(id);
		}
		return result;
	}
}
