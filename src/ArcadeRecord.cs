/*
 * Static helpers shared by record types. setData parses a response either into one record's fields
 * or into a list of typed records, choosing by the first character. defaultValues and
 * formatStringArray write an accepted-fields dictionary out as JSON text by hand. Lookups share
 * static state: Find stores an id in findId, then findWorld or findUser fetch that id and leave
 * the result in worldFind or userFind.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SimpleJSON;

public class ArcadeRecord : MonoBehaviour {
	
	private static string findId;
	private static WorldRecord worldFind;
	private static UserRecord userFind;

	/// <summary>
	/// Example: key "likes" with {"a","b"} gives "likes": ["a","b"]. A value that is not a
	/// string[], or is empty, gives "likes": [].
	/// </summary>
	public static string formatStringArray (string key, object array) {
		string[] cast = array as string[];
		string returnVal = "\""+key+"\": [";
		if(cast != null && cast.Length > 0) {
			for(int i=0; i<cast.Length; i++) {
				returnVal += "\""+cast[i]+"\"";
				if(i+1 != cast.Length) {
					returnVal += ",";
				}
			}
		}	
		returnVal += "]";
		return returnVal;
	}
	
	public static void setData<T>(string toParse, ref JSONNode j_data, ref List<T> s_data,ref Dictionary<string, object> acceptedFields,ref bool isCollection, ref string userName,ref string recordID, bool incoming=false){
		//--Determine if there are multiple json entries or just a single entry--//
		var incomingParse = JSON.Parse(toParse);
		// A leading '[' means an array of records; anything else is one record. An empty toParse
		// makes toParse[0] throw.
		if(toParse[0].ToString() != "["){ // 1 Record
			recordID = incomingParse["_id"];
			// When accepted fields include _creator, worldTitle is copied into userName; otherwise
			// userName comes from userName.
			if(acceptedFields.ContainsKey("_creator")){
				if(incomingParse["_creator"] != null){
					j_data["_creator"] = new UserRecord(incomingParse["_creator"].ToString ());
				}
				userName = incomingParse["worldTitle"];
			} else {
				userName = incomingParse["userName"];
			}
			foreach (KeyValuePair<string, object> field in acceptedFields) {
				if(field.Key != "_creator"){
				switch(field.Key){
				// link is never copied.
				case "link":
					break;
					default:
						// Only fields present in the response are copied, so missing ones keep
						// their earlier values in j_data.
						if(incomingParse[field.Key] != null){
							j_data[field.Key] = incomingParse[field.Key];
						}
					break;
				}
				}
			}		
		} else { // Many Records
			isCollection = true;
			for(int i = 0; i < incomingParse.Count; i++){
				if(acceptedFields.ContainsKey("_creator")){
					// Entries whose _creator node prints as the quoted text "null" are left out of
					// s_data.
					if(incomingParse[i]["_creator"].ToString () != "\"null\""){
			                    // T needs a public constructor taking one string; otherwise
			                    // Activator throws MissingMethodException.
			                    T tmpData = (T)System.Activator.CreateInstance(typeof(T), incomingParse[i].ToJSON(0));
			                    s_data.Add (tmpData);
			                }
				} else {
					T tmpData = (T)System.Activator.CreateInstance(typeof(T), incomingParse[i].ToJSON(0));
					s_data.Add (tmpData);
				}
			}
		}

	}
	
	/// <summary>
	/// Yielding the started coroutine waits for the request to finish. Without an AppStateManager
	/// object the method ends at once and worldFind stays unchanged.
	/// </summary>
	public static IEnumerator findWorld() {
		if(GameObject.Find("AppStateManager")) {
			AppStateManager stub = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
			yield return stub.StartCoroutine(ArcadeWorld.findOne(
			                findId, (WorldRecord foundWorld) => {
				worldFind = foundWorld;
			}));
		}
	}
	
	public static IEnumerator findUser() {
		if(GameObject.Find("AppStateManager")){
			AppStateManager stub = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
			yield return stub.StartCoroutine (ArcadeUser.findOne(findId, (UserRecord foundUser) =>{
				userFind = foundUser;
			}));
		}

	}
	
	private static string thisType(object record){
		return record.GetType().Name;
	}
	
	/// <summary>
	/// Only recordID is kept, in findId, for the next findWorld or findUser. record must be
	/// non-null because GetType is called on it.
	/// </summary>
	public static void Find(object record, string recordID=null){
		System.Type idType = record.GetType();
		findId = recordID; 
	}
	
	/// <summary>
	/// Example: {"name":"x","likes":{"a"}} gives { "name": "x","likes": ["a"]}. counter adds a
	/// comma after each field except the last.
	/// </summary>
	public static string defaultValues(ref Dictionary<string, object> acceptedFields){
		string returnJSON = "{ ";
		int counter = 1;
		foreach (KeyValuePair<string, object> field in acceptedFields) {
			string fieldString;
			switch(field.Key){
				case "userStats":
					fieldString = formatStringArray(field.Key, field.Value);
				break;
				case "_plays":
					fieldString = formatStringArray(field.Key, field.Value);
				break;
				case "plays":
					fieldString = formatStringArray(field.Key, field.Value);
				break;
				case "likes":
					fieldString = formatStringArray(field.Key, field.Value);
				break;
				case "favorites":
					fieldString = formatStringArray(field.Key, field.Value);
				break;
				case "_creator":
					// Written as the JSON of a UserRecord built with no arguments.
					fieldString = "\""+field.Key+"\": "+new UserRecord().ToJSON(0);
				break;
				case "thumbs":
					fieldString = "\""+field.Key+"\": {";
					int thumbCounter = 1;
					// Expects a Dictionary<string,string>; any other value casts to null, and the
					// foreach then throws.
					Dictionary<string, string> castField = field.Value as Dictionary<string, string>;
					foreach(KeyValuePair<string, string> thumbField in castField){
						fieldString+="\""+thumbField.Key+"\": \""+thumbField.Value+"\"";
						if(thumbCounter != castField.Count){
							fieldString +=",";
						}
						thumbCounter++;
					}
					fieldString+="}";
					break;
				default: 
					fieldString = "\""+field.Key+"\": \""+field.Value+"\"";
				break;
			}
			if(counter != acceptedFields.Count){
				fieldString += ",";
			}
			returnJSON += fieldString;
			counter++;
		}		
		returnJSON += "}";
		return returnJSON;
	}
}
