/*
 * Wraps one world, or a list of worlds, as a SimpleJSON node, in the same way as UserRecord. It
 * uses acceptedFields defaults and ArcadeRecord.setData. Service calls run as coroutines on a
 * shared static AppStateManager, which is found by name the first time it is needed. To play a
 * world that is not stored locally, the code downloads its worldData and glyphData URLs, unpacks
 * both into persistentDataPath/Worlds/<worldID> and then starts the gameplay scene. Like, Save,
 * Report and Archive send changes to ArcadeWorld and report success through bool callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

[System.Serializable]
public partial class WorldRecord : JSONNode 
{
	private WWW WWWworldData;
	private WWW WWWglyphData;
	private bool shouldKeepUpdateOpen;
	
	public JSONNode j_data;
	private List<WorldRecord> s_data = new List<WorldRecord>();
	public bool isCollection;
	
	public WorldRecord foundWorld;

	public string saveJSON;

	public virtual HANProject Project
	{
		get;
		set;
	}

	/// <summary>
	/// Static, so all records share one AppStateManager lookup. A scene object named
	/// AppStateManager must exist when the lookup runs.
	/// </summary>
	private static AppStateManager stub;
	
	private Dictionary<string, object> acceptedFields = new Dictionary<string, object>()
	{
		{"likes", SimpleJSON.JSON.Parse("{}")},
		{"favorites", SimpleJSON.JSON.Parse("{}")},
		{"plays", SimpleJSON.JSON.Parse("{}")},
		{"_plays_count", default(int)},
		{"worldSheetCount", default(int)},
		{"worldProgress", default(int)},
		{"_id", default(string)},
		{"glyphData", default(string)},
		{"worldData", default(string)},
		{"worldThumb", default(string)},
		{"worldBanner", default(string)},
		{"worldTitle", "empty"},
		{"worldCharacter", "empty"},
		{"worldProject", "empty"},
		{"worldMap", "empty"},
		{"worldTheme", "empty"},
		{"worldStatus", "review"},
		{"hasScannedSheet", default(bool)},
		{"_creator", new UserRecord()}
	};
	
	/// <summary>
	/// Kept equal to j_data by the worldID setter and by setData, which updates it by ref.
	/// </summary>
	[SerializeField] private string _worldID;

	public string worldID
	{ 
		get 
		{
			return _worldID;
		}
		set
		{
			_worldID = value;
			j_data["worldID"] = value;
		}
	}

	private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

	public WorldRecord()
	{
		string outStr = ArcadeRecord.defaultValues(ref acceptedFields);
		j_data = SimpleJSON.JSON.Parse(outStr);
	}

	public WorldRecord(string s)
	{
		string json_s = s.Trim('"');
		string outStr = ArcadeRecord.defaultValues(ref acceptedFields);
		j_data = SimpleJSON.JSON.Parse(outStr);
		ArcadeRecord.setData <WorldRecord>(json_s, ref j_data, ref s_data, ref acceptedFields, ref isCollection, ref _worldTitle, ref _worldID, false);
	}

	public JSONNode favorites { get { return j_data["favorites"]; } }
	public JSONNode likes { 
		get {
			return j_data["likes"];
		}
		set {
			j_data["likes"] = value;
		}
	}


	public int worldPlayCount { get { return j_data["_plays_count"].AsInt; } }
	public int worldLikeCount { get { return getCount(j_data["likes"]); } }
	public string worldMap { get { return j_data["worldMap"];} }
	public string worldTheme { get { return j_data["worldTheme"];} set { j_data["worldTheme"] = value; } }
	public string worldBanner { get { return j_data["worldBanner"]; } }
	public string worldThumb { get { return j_data["worldThumb"]; } }

	public string worldCreatorName { get { return j_data["_creator"]["userName"].ToString(); } }
	
	/// <summary>
	/// Stored as a string and read back with AsInt, so a value such as 3 becomes "3" in the JSON.
	/// </summary>
	public int worldSheetCount { 
		get { return j_data["worldSheetCount"].AsInt; }
		set { j_data["worldSheetCount"] = value.ToString(); }
	}	
	
	public string glyphData {
		get { return j_data["glyphData"]; }
		set { j_data["glyphData"] = value; }
	}

	public string worldData {
		get { return j_data["worldData"]; }
		set { j_data["worldData"] = value; }
	}

	[SerializeField] private string _worldTitle;
	public string worldTitle {
		get { return _worldTitle; }
		set { 
			j_data["worldTitle"] = value; 
			_worldTitle = value;
		}
	}

	public string worldCharacter {
		get { return j_data["worldCharacter"]; }
		set { j_data["worldCharacter"] = value; }
	}

	public string worldProject {
		get { return j_data["worldProject"]; }
		set { j_data["worldProject"] = value; }
	}
	
	public string worldStatus {
		get { return j_data["worldStatus"]; }
		set { j_data["worldStatus"] = value; }
	}
	
	public bool hasScannedSheet {
		get { return j_data["hasScannedSheet"].AsBool; }
		set { j_data["hasScannedSheet"] = value.ToString(); }
	}

	/// <summary>
	/// Returns null unless j_data holds a UserRecord here. The string indexer's setter makes sure
	/// it does.
	/// </summary>
	public UserRecord _creator {
		get {
			return j_data["_creator"] as UserRecord;
		}
		set { 
			j_data["_creator"] = value; 
		}
	}

	public int Count
	{
		get { return isCollection ? s_data.Count : 0; }
	}

	public override JSONNode this[string aKey]  
	{
		get 
		{
			return j_data[aKey]; 
		}
		set 
		{ 
			if(aKey != "_creator") {
				j_data[aKey] = value;
				return;
			}
			// Turns any "_creator" value into a UserRecord so that the _creator getter's cast
			// succeeds.
			j_data[aKey] = new UserRecord(value);
		}
	}
	
	public override JSONNode this[int key]
	{
		get { return s_data[key]; }
		set { s_data[key] = value as WorldRecord; }
	}
	
	
	/// <summary>
	/// Counts the elements of the array by walking through them. For example, a likes array of
	/// ["a","b"] gives 2.
	/// </summary>
	public int getCount(JSONNode array)
	{
		int count = 0;
		JSONArray a = array.AsArray;
		foreach (JSONNode node in a)
		{
			count++;;
		}
		return count;
		
	}
	
	static new internal string Escape(string aText)
	{
		string result = aText;
		return result;
	}
	
	private bool fullJSONOutput;
	public string fullJSON(int prefix)
	{
		fullJSONOutput = true;
		return ToJSON(prefix);
	}
	
	public void Archive(Action<bool> callback)
	{
		if (stub == null) {stub = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();}
		// If the world is stored locally, it is marked unpublished right away. Otherwise it is
		// downloaded and unpacked first.
		if(HANProject.IsWorldAvailableLocally(worldID)) {
			Debug.Log("We have it locally");
			HANProject.WorldWasUnpublished(worldID, worldTitle);
			deleteArchivedWorld(callback);
		}
		else {
			Debug.Log("We'll have to download the world and archive it");
			downloadDataThenArchive((downloaded) => {
				if(downloaded) {
					
				}
				else {
					Debug.LogError("Couldn't download. sad face.");
					callback (false);
					return;
				}	
				HANProject.WorldWasUnpublished(worldID, worldTitle);
				deleteArchivedWorld(callback);
			});
		}
		
	}

	// The delete request starts once the world is unpublished, and its result is what the
	// callback receives.
	private void deleteArchivedWorld(Action<bool> callback)
	{
		stub.StartCoroutine<bool>(ArcadeWorld.DeleteWorld(worldID, (deleted) =>
		{
			callback(deleted);
		}));
	}
	
	
	
	public void PlayWorld()
	{
		// In the download branch no callback is given, so saveDataToDiskThenPlay itself calls
		// playLocalWorld once unpacking succeeds.
		if(HANProject.IsWorldAvailableLocally(worldID)) {
			Debug.Log("We have it locally, go ahead and play it");
			playLocalWorld();
		}
		else {
			Debug.Log("We'll have to download the world and save it");
			downloadDataThenPlay ();
		}
	}

	static AsyncOperation async = null;
	private IEnumerator SceneLoadCallback (string scene)
	{
		while(!async.isDone)
		{
			yield return null;
		}
	}

	private void playLocalWorld ()
	{
		// The project and this record are registered on AppStateManager before the gameplay scene
		// loads, so that the scene can find them.
		Project = HANProject.ProjectWithID(worldID);
		if (stub == null) {stub = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();}
		stub.setCurrentProject(Project);
		stub.currentWorld = this;
		AppStateManager.LoadingToScene("ArcadeGameplay", false);
		return;
	}
	
	public void downloadDataThenPlay(Action<bool> callback = null)
	{
		shouldKeepUpdateOpen = true;
		// worldData and glyphData hold URLs. Both downloads start at once, and the coroutine then
		// waits for each.
		WWWworldData = new WWW(worldData);
		WWWglyphData = new WWW(glyphData);
		if (stub == null) {stub = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();}
		stub.StartCoroutine<WorldRecord> (saveDataToDiskThenPlay(WWWworldData, WWWglyphData, callback)); 
	}
	
	public void downloadDataThenArchive(Action<bool> callback = null)
	{
		shouldKeepUpdateOpen = true;
		WWWworldData = new WWW(worldData);
		WWWglyphData = new WWW(glyphData);
		if (stub == null) {stub = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();}
		stub.StartCoroutine<WorldRecord> (saveDataToDiskThenArchive(WWWworldData, WWWglyphData, callback)); 
	}
	
	IEnumerator saveDataToDiskThenArchive(WWW WWWworldData, WWW WWWglyphData, Action<bool> callback = null)
	{
		Debug.Log("Saving the data...");
		// The coroutine waits for both requests to finish before it reads their bytes.
		yield return WWWworldData;
		yield return WWWglyphData;
		
		byte[] wData = WWWworldData.bytes;
		byte[] gData = WWWglyphData.bytes;

		// For example, a worldID of "abc" unpacks into <persistentDataPath>/Worlds/abc.
		string worldStoragePath = Application.persistentDataPath + "/Worlds/";
		String outFolder = worldStoragePath + worldID;;
		bool didExtractWorld = Zipper.ExtractFromStream(wData, outFolder);	
		bool didExtractGlyphs = Zipper.ExtractFromStream(gData, outFolder);

		// Both archives must unpack before the world is marked unpublished.
		if (didExtractWorld && didExtractGlyphs) {
			HANProject.WorldWasUnpublished(worldID, worldTitle);
			if (callback != null) {
				callback(true);
			}
		} else {
			if (callback != null) {
				callback(false);
			}
			Debug.Log("The Level was not saved, cannot play");
			yield break;
		}
	}
	
	IEnumerator saveDataToDiskThenPlay(WWW WWWworldData, WWW WWWglyphData, Action<bool> callback = null)
	{
		Debug.Log("Saving the data...");
		yield return WWWworldData;
		yield return WWWglyphData;

		byte[] wData = WWWworldData.bytes;
		byte[] gData = WWWglyphData.bytes;

		string worldStoragePath = Application.persistentDataPath + "/Worlds/";
		String outFolder = worldStoragePath + worldID;;
		bool didExtractWorld = Zipper.ExtractFromStream(wData, outFolder);	
		bool didExtractGlyphs = Zipper.ExtractFromStream(gData, outFolder);
		
		// On success the world is added to the downloaded list, so that IsWorldAvailableLocally
		// can find it later. If a callback was given, the caller decides what to do next. Without
		// one, play starts here.
		if (didExtractWorld && didExtractGlyphs) {
			HANProject.AddToDownloadedWorldsList(worldID);
			if (callback != null) {
				callback(true);
			}
			else {
				playLocalWorld();
			}
		} else {
			if (callback != null) {
				callback(false);
			}
			Debug.Log("The Level was not saved, cannot play");
			yield break;
		}
	}
	
	
	
	public void Save(Action<bool> callback)
	{
		if (stub == null) {stub = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();}
		// The whole current record is sent. The service's reply then replaces j_data through
		// setData.
		saveJSON = ToJSON(0);
		Debug.LogError("saving json: "+saveJSON);
		stub.StartCoroutine<bool>(ArcadeWorld.SaveWorld (saveJSON, (found) => 
		{	
			if (found != null)
			{
				ArcadeRecord.setData <WorldRecord> (found.fullJSON(0), ref j_data, ref s_data, ref acceptedFields, ref isCollection, ref _worldTitle, ref _worldID, true);	
				callback(true);
			}
			else
			{
				callback(false);
			}
		}));
	}
	
	public void Like(Action<bool> callback)
	{
		if (AppStateManager.loggedInUserID == null) {
			callback(false);
			return;
		}
		
		// A second Like from the same user removes that user's id. Otherwise the id is appended.
		if (likedIt)
		{
			string targetUser = AppStateManager.loggedInUserID.ToString();
			
			string makeArray = "[";
			
			for (int i = 0; i < j_data["likes"].Count; i++)
			{
				// Trims the quotes that ToString adds around string nodes, so ids can be compared
				// as plain text.
				string current = j_data["likes"][i].ToString().Trim('"');
				if (current != targetUser)	
				{
					makeArray += "\""+current+"\",";
				}
			}
			
			// Rebuilds the array without the user. For example, ["a","b"] with user "a" becomes
			// ["b"], and an empty list becomes [].
			makeArray = makeArray.TrimEnd(',');
			makeArray += "]";
			
			j_data["likes"] = SimpleJSON.JSON.Parse(makeArray);
		} 
		else 
		{
			j_data["likes"].Add(AppStateManager.loggedInUserID);
		}
		
		// Only after the world saves does the change update the logged-in user's favorites. A
		// failed save stops there.
		this.Save((saveStatus) => 
		{
			if (!saveStatus)
			{
				callback(saveStatus);
				return;
			} 
			
			AppStateManager.loggedInUserRecord.Favorite(this.worldID, (userStatus) => 
			{
				callback(userStatus);
			});
		});
	}
	
	/// <summary>
	/// Must be run as a coroutine. It waits for ArcadeWorld.getOne and then passes its Value to the
	/// callback.
	/// </summary>
	public static IEnumerator Find(string findId, Action<WorldRecord> callback)
	{
		if (stub == null) {stub = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();}
		Coroutine<WorldRecord> routine = stub.StartCoroutine<WorldRecord>(ArcadeWorld.getOne(findId));
		yield return routine.coroutine;
		callback(routine.Value);
	}
	
	public void Update(Action<bool> callback)
	{
		if (stub == null) {stub = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();}
		stub.StartCoroutine(ArcadeWorld.findOne(worldID, (found) => 
		{	
			if (found != null)
			{
				ArcadeRecord.setData <WorldRecord> (found.fullJSON(0), ref j_data, ref s_data, ref acceptedFields, ref isCollection, ref _worldTitle, ref _worldID, true);	
				callback(true);
			}
			else
			{
				callback(false);
			}
		}));
	}
	
	/// <summary>
	/// Unlike Update, this loads any world id into this record, which replaces its current data.
	/// </summary>
	public void Lookup(string id, Action<bool> callback)
	{
		if (stub == null) {stub = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();}
		stub.StartCoroutine(ArcadeWorld.findOne(id, (found) => 
		{		
			if (found != null)
			{ 
				ArcadeRecord.setData <WorldRecord> (found.fullJSON(0), ref j_data, ref s_data, ref acceptedFields, ref isCollection, ref _worldTitle, ref _worldID, false);	
				callback(true);
			}
			else
			{
				callback(false);
			}
		}));
	}
	
	public void FindTest(string id) {
		if (stub == null) {stub = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();}
		stub.StartCoroutine(Find(id, (found) => {
			ArcadeRecord.setData <WorldRecord> (found.fullJSON(0), ref j_data, ref s_data, ref acceptedFields, ref isCollection, ref _worldTitle, ref _worldID, false);	
		}));
	}

	public void ReportWorld(string reason, string message, Action<bool> callback)
	{
		if (stub == null) {stub = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();}
		saveJSON = ToJSON(0);

		stub.StartCoroutine<bool>(ArcadeWorld.ReportWorld(worldID, reason, message, (status) => 
		{		
			callback(status);
		} ));
	}
	
	
	public void ViewCreator()
	{
		if (stub == null) {stub = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();}
		// If the creator lookup fails, nothing happens. On success the found user is stored as
		// searchUser before the User scene loads.
		stub.StartCoroutine(ArcadeUser.findOne(_creator._id, (found) => 
		{
			if (found == null)
			{
				return;
			}
			
			stub.searchUser = found;
			Application.LoadLevel("User");
		}));
	}
}
