/*
 * Holds one finished play as a SimpleJSON node. Counts, time, win flag, world and user live in
 * j_data, which is seeded from a fixed set of default keys, while s_data holds child records when
 * the parsed text is a collection. Create fills a new record from game values. Save, Lookup and
 * Find run their requests on the AppStateManager object, and Save and Lookup merge the returned
 * record back into this one through ArcadeRecord.setData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

[System.Serializable]
public class PlayRecord : JSONNode
{
	private List<PlayRecord> s_data;
	public JSONNode j_data;


	public bool isCollection;
	public PlayRecord foundWorld;
	public string saveJSON;

	/// <summary>
	/// The AppStateManager is found on first use by Save, Find or Lookup and then reused to run the
	/// request coroutines.
	/// </summary>
	private static AppStateManager stub;

	public string playID;
	private string title;
	private Dictionary<string, object> acceptedFields;
	private Dictionary<string, JSONNode> m_Dict;

	public PlayRecord() {
		s_data = new List<PlayRecord>();
		// Lists every accepted key with its starting value: counts start at 0, won at false, ids
		// and links at null.
		Dictionary<string, object> defaultingKeys = new Dictionary<string, object>() {
			{ "_id", null},
			{ "id", null},
			{ "createdAt", null},
			{ "user", null},
			{ "world", null},
			{ "enemiesTotal", 0},
			{ "coinsTotal", 0},
			{ "keysTotal", 0},
			{ "enemiesBeat", 0},
			{ "coinsCollected", 0},
			{ "keysCollected", 0},
			{ "deaths", 0},
			{ "damageReceived", 0},
			{ "totalPoints", 0},
			{ "time", 0},
			{ "won", false}

		};
		acceptedFields = defaultingKeys;
		m_Dict = new Dictionary<string, JSONNode>();
		
		string jsonStart = ArcadeRecord.defaultValues(ref acceptedFields);
		j_data = JSON.Parse(jsonStart);


		j_data["user"] = null;
		j_data["world"] = null;

	}
	
	public PlayRecord(string s) {
		s_data = new List<PlayRecord>();
		Dictionary<string, object> defaultingKeys = new Dictionary<string, object>() {
			{ "_id", null},
			{ "id", null},
			{ "createdAt", null},
			{ "user", null},
			{ "world", null},
			{ "enemiesTotal", 0},
			{ "coinsTotal", 0},
			{ "keysTotal", 0},
			{ "enemiesBeat", 0},
			{ "coinsCollected", 0},
			{ "keysCollected", 0},
			{ "deaths", 0},
			{ "damageReceived", 0},
			{ "totalPoints", 0},
			{ "time", 0},
			{ "won", false}
			


		};
		acceptedFields = defaultingKeys;
		m_Dict = new Dictionary<string, JSONNode>();
		
		// Trim removes quote marks only from the two ends, so a payload that arrives wrapped in
		// quotes loses them, while quotes inside it stay.
		string s_ = s.Trim(new char[] { '"' });
		string jsonStart = ArcadeRecord.defaultValues(ref acceptedFields);
		j_data = JSON.Parse(jsonStart);
		// Fills j_data, s_data, isCollection, title and playID from the trimmed text. Save passes
		// true as the last argument, while this constructor and Lookup pass false.
		ArcadeRecord.setData<PlayRecord>(s_, ref j_data, ref s_data, ref acceptedFields, ref isCollection, ref title, ref playID, false);
	}


	#region Props

	/// <summary>
	/// The flag is stored as the text True or False and read back through AsBool.
	/// </summary>
	public bool won {
		get {
			return j_data["won"].AsBool;
		}
		set {
			if (value == true)
				j_data["won"] = "True";
			else
				j_data["won"] = "False";
		}
	}

	/// <summary>
	/// Numbers are stored as strings and parsed back by AsInt, so time = 42 is written as "42" and
	/// read as 42.
	/// </summary>
	public int time {
		get {
			return j_data["time"].AsInt;
		}
		set {
			j_data["time"] = value.ToString();
		}
	}

	public int totalPoints {
		get {
			return j_data["totalPoints"].AsInt;
		}
		set {
			j_data["totalPoints"] = value.ToString();
		}
	}

	public int enemiesBeat {
		get {
			return j_data["enemiesBeat"].AsInt;
		}
		set {
			j_data["enemiesBeat"] = value.ToString();
		}
	}

	public int coinsCollected {
		get {
			return j_data["coinsCollected"].AsInt;
		}
		set {
			j_data["coinsCollected"] = value.ToString();
		}
	}

	public int keysCollected {
		get {
			return j_data["keysCollected"].AsInt;
		}
		set {
			j_data["keysCollected"] = value.ToString();
		}
	}

	public int deaths {
		get {
			return j_data["deaths"].AsInt;
		}
		set {
			j_data["deaths"] = value.ToString();
		}
	}

	public int damageReceived {
		get {
			return j_data["damageReceived"].AsInt;
		}
		set {
			j_data["damageReceived"] = value.ToString();
		}
	}

	public string world {
		get {
			return (string)j_data["world"];
		}
		set {
			j_data["world"] = value;
		}
	}

	public string user {
		get {
			return (string)j_data["user"];
		}
		set {
			j_data["user"] = value;
		}
	}
	#endregion

	#region Implement JSONNode
	public int Count {
		get {
			if (!isCollection)
				return 0;
			return s_data.Count;
		}
	}
	
	/// <summary>
	/// Reads go straight to j_data. A write to _creator is wrapped in a UserRecord built from the
	/// value's text; other keys are stored as given.
	/// </summary>
	public override JSONNode this [string aKey] {
		get {
			
			return j_data[aKey];
		}
		set {
			if (aKey != "_creator") {
				j_data[aKey] = value;
			} else {
				j_data[aKey] = new UserRecord((string)value);
			}
		}
	}
	
	/// <summary>
	/// Integer indexing reaches s_data directly, and the setter stores null when the value is not a
	/// PlayRecord.
	/// </summary>
	public override JSONNode this [int key] {
		get {
			return s_data[key];
		}
		set {
			s_data[key] = value as PlayRecord;
		}
	}
	
	internal static string Escape(string aText) {
		return aText;
	}

	private bool fullJSONOutput;

	public string fullJSON(int prefix)
	{
		fullJSONOutput = true;
		return ToJSON(prefix);
	}

	/// <summary>
	/// Serializes the record into saveJSON and posts it. A returned record replaces this one's
	/// data, and for a logged-in player the user record is refreshed before callback(true) is
	/// called. A null result gives callback(false).
	/// </summary>
	public void Save(System.Action<bool> callback)
	{
		if (stub == null) {
			stub = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
		}

		// Convert to JSON string for normalized delivery
		saveJSON = ToJSON(0);
		stub.StartCoroutine(ArcadePlay.Save(saveJSON, delegate(PlayRecord found) {

			if (found != null) {
				ArcadeRecord.setData<PlayRecord>(found.fullJSON(0), ref j_data, ref s_data, ref acceptedFields, ref isCollection, ref title, ref playID, true);
				if (AppStateManager.loggedInUserID != null) {
					AppStateManager.loggedInUserRecord.Update(delegate(bool collected) {
						callback(true);
					});
				} else {
					callback(true);
				}
			} else {
				callback(false);
			}
		}));
	}

	public static IEnumerator Find(string findId, System.Action<PlayRecord> callback) 
	{
		if (stub == null) {
			stub = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
		}
		
		var routine = stub.StartCoroutine<PlayRecord>(ArcadePlay.getOne(findId));
		yield return routine.coroutine;
		
		callback(routine.Value);
	}

	/// <summary>
	/// Fetches a record by id and copies its full JSON into this instance, reporting true on a hit
	/// and false when nothing is found.
	/// </summary>
	public void Lookup(string id, System.Action<bool> callback)
	{
		if (stub == null) {
			stub = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
		}
		
		stub.StartCoroutine(ArcadePlay.findOne(id, delegate(PlayRecord found) {
			if (found != null) {
				ArcadeRecord.setData<PlayRecord>(found.fullJSON(0), ref j_data, ref s_data, ref acceptedFields, ref isCollection, ref title, ref playID, false);
				callback(true);
			} else {
				callback(false);
			}
		}));
	}

	/// <summary>
	/// Builds an unsaved record from game values; worldID is always set, while a null userID leaves
	/// user empty. For example, Create(3, 10, 1, 0, 5, 200, 90, w, null, true) gives a winning
	/// record with no user.
	/// </summary>
	public static PlayRecord Create(int enemiesBeat, int coinsCollected, int keysCollected, int deaths, int damageReceived, int totalPoints, int time, string worldID, string userID, bool won) {
		
		string metaKey = userID + " " + worldID;
		
		PlayRecord xlevel = new PlayRecord();
		xlevel.enemiesBeat = enemiesBeat;
		xlevel.coinsCollected = coinsCollected;
		xlevel.keysCollected = keysCollected;
		xlevel.deaths = deaths;
		xlevel.damageReceived = damageReceived;
		xlevel.totalPoints = totalPoints;
		xlevel.time = time;
		xlevel.won = won;

		xlevel.world = worldID;
		if (userID != null) {
			xlevel.user = userID;
		}

		return xlevel;
	}
	#endregion
}
