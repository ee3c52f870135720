/*
 * Holds the shared web API settings for the arcade and two helpers that turn browse choices into a
 * query string. ArcadePlay, ArcadeUser and ArcadePlayer inherit from it and build their static url
 * fields by joining apiAddress, apiVersion and apiToken. Those fields keep whatever apiAddress
 * held when each subclass was first initialised, so Awake must run before those types are touched
 * for its choice to take effect. Reachable borrows an AppStateManager to run a one-record user
 * query, and reports true when a record came back.
 */
using UnityEngine;
using System.Collections.Specialized;
using System.Collections.Generic;
using System;


public class Arcade : MonoBehaviour {
	
	public enum Mode {
		Local, 
		Development,
		Staging,
		Production
	};
	/// <summary>
	/// Read once in Awake. Staging and Production leave apiAddress at its initial value.
	/// </summary>
	public Arcade.Mode devMode;
	
	protected static string apiAddress = "http://api.arcade-backend.example";
	protected static string apiVersion = "v1";
	protected static string apiToken = PPUtil.CalculateMD5Hash("YOUR-API-TOKEN");

	private static AppStateManager stub;

	/// <summary>
	/// Each uppercase name shares its number with the mixed-case one, so Enum.Parse in
	/// buildBrowseUrl gives the same byte for either spelling.
	/// </summary>
	public enum ThemeVals : byte { Grasslands=1, IceKingdom=2, CandyKingdom=3, GRASSLANDS=1, ICEKINGDOM=2, CANDYKINGDOM=3 };
	
	/// <summary>
	/// Looked up with the result of PPLanguage.rGet. A result that is not a key here throws
	/// KeyNotFoundException.
	/// </summary>
	public static Dictionary<string, string>  CharacterVals = new System.Collections.Generic.Dictionary<string, string> {{"FINN", "Finn"}, {"JAKE", "Jake"}, {"CREDITS_4", "Jake"}, {"ICE_KING", "Ice King"}, {"CREDITS_8", "Ice King"}, {"BMO", "BMO"}, {"FLAME_PRINCESS", "Flame Princess"}};

	void Awake(){
		switch(devMode){
			case Mode.Local: apiAddress = "http://localhost"; break;
			case Mode.Development: apiAddress = "http://api.arcade-backend.example";
				break;
			case Mode.Staging: break;
			case Mode.Production: break;
		}
	}

	/// <summary>
	/// A static method cannot start a coroutine, so stub supplies a MonoBehaviour to host it. If no
	/// AppStateManager object exists, one is added to the object named PPUtil, which must exist.
	/// The callback gets true only when findFirst passes a non-null record, which happens on status
	/// 200 without an exception.
	/// </summary>
	public static void Reachable(System.Action<bool> callback){
		if(GameObject.Find("AppStateManager")){
			stub = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
			Debug.Log("Arcade.Reachable() ---> Has access to AppStateManager");
		} else {
			stub = GameObject.Find("PPUtil").AddComponent<AppStateManager>();
		}
		stub.StartCoroutine(ArcadeUser.findFirst((UserRecord first) => {
			if(first != null){
				callback(true);
			} else {
				callback(false);
			}
		}));
	}
	
	/// <summary>
	/// Example: worldSheetCount "5-10" with theme "" gives ?conditions={"worldSheetCount":{"$gte":
	/// "5","$lt": "10"}}. The range is written unquoted, while other values are quoted strings.
	/// </summary>
	public static string buildBrowseUrl(Dictionary<string, string> urlParams){
		string urlString = "?conditions={";
		foreach (KeyValuePair<string, string> param in urlParams) {
			string tmpString = string.Empty;
			bool isString = true;
			switch(param.Key){
			case "worldSheetCount":
				isString = false;
				if(param.Value != string.Empty){
					// Expects the form low-high. The first part becomes the inclusive bound and
					// the second part the exclusive bound.
					string[] parseVal = param.Value.Split ('-');
					tmpString = "{\"$gte\": \""+parseVal[0]+"\",\"$lt\": \""+parseVal[1]+"\"}";
				}
				break;
			case "worldCharacter":
				if(param.Value != string.Empty){
					Debug.LogError (param.Value);
					tmpString = CharacterVals[PPLanguage.rGet(param.Value, "TITLE, STORY, GAMEPLAY")];
				}
				break;
			case "worldTheme":
				if(param.Value != string.Empty){
					byte enumVal = (byte)Enum.Parse (typeof(Arcade.ThemeVals), PPLanguage.rGet (param.Value, "CREATE, ACCOUNTS, ARCADE"));
					tmpString = enumVal.ToString ();
				}
				break;
			default:
				if(param.Value != string.Empty){
					tmpString = param.Value;
				}
				break;
			};
			// Empty values are dropped, so an unset choice adds no condition.
			if(tmpString != string.Empty){
				if(isString){
					urlString+="\""+param.Key+"\":\""+tmpString+"\",";
				} else {
					urlString+="\""+param.Key+"\":"+tmpString+",";
				}
			}
		}
		// Removes the comma after the last pair. With no usable values the result is
		// ?conditions={}.
		urlString = urlString.TrimEnd(',');
		urlString += "}";
		return urlString;
	}
	
	/// <summary>
	/// Adds "worldStatus":"active" to the conditions object of a URL, or adds a conditions key if
	/// none exists. A URL without '?' is returned unchanged.
	/// </summary>
	public static string activeOnly(string url){
		if(url.Contains("?")){
		string query = url;
		NameValueCollection urlQuery = PPHttpUtility.ParseQueryString(query);
		bool hasConditions = false;
		foreach(string flag in urlQuery){
			string cleanedKey = flag;
			string cleanedValue = urlQuery[flag];
			

			// The whole URL is parsed, so the first key can carry the path before '?'. That prefix
			// is cut off before the key is compared.
			if(flag.Contains ("?")){
				cleanedKey = flag.Remove(0, flag.LastIndexOf ("?")+1);
			}
			if(cleanedKey == "conditions"){
					hasConditions = true;
					// Drops the last character, which is expected to be the closing brace, then
					// appends the status clause and closes the object again.
					cleanedValue = cleanedValue.Remove(cleanedValue.Length-1, 1)+", \"worldStatus\": \"active\"}";
			}
				urlQuery[flag] = cleanedValue;
		}
		if(!hasConditions){
			urlQuery["conditions"] = "{\"worldStatus\": \"active\"}";
		}
			return urlQuery.ToString();
		} else {
			return url;
		}
	}
}
