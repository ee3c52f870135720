/*
 * Coroutines for the plays endpoint: fetch one play two ways, or save one. Callers must run them
 * with StartCoroutine. Reads succeed only on status 200 without an exception, while a save accepts
 * any status below 400.
 */
using UnityEngine;
using System.Collections;

using SimpleJSON;

public class ArcadePlay : Arcade {

	/// <summary>
	/// Computed once when the type initialises, from the inherited API settings.
	/// </summary>
	private static string url = Arcade.apiAddress+"/"+Arcade.apiVersion+"/"+apiToken+"/plays/";
	PlayRecord playRecord;

	/// <summary>
	/// Returns the record as a yielded value instead of through a callback. It yields null when the
	/// request fails.
	/// </summary>
	public static IEnumerator getOne(string id) {
		HTTP.Request req = new HTTP.Request( "GET", url+id);
		yield return req.Send();
		
		if (req.exception == null && req.response.status == 200) {
			PlayRecord play = new PlayRecord(req.response.Text);
			yield return play;
		} else {
			Debug.Log ("no play");
			yield return null;
		}

	}
	public static IEnumerator findOne(string id, System.Action<PlayRecord> callback) {
		HTTP.Request req = new HTTP.Request( "GET", url+id);
		yield return req.Send();
		
		if (req.exception == null && req.response.status == 200) {
			string jsonString = req.response.Text;
			// Strips brackets from both ends, so a one-element array "[{...}]" becomes "{...}"
			// before parsing.
			jsonString = jsonString.Trim(new char[] { ']' , '[' });
			PlayRecord play = new PlayRecord(jsonString);
			callback(play);
		} else {
			Debug.Log ("no world");
			callback(null);
		}
	}
	
	public static IEnumerator Save(string saveJSON, System.Action<PlayRecord> callback){
		string saveURL = url;
		HTTP.Request req = new HTTP.Request( "POST", saveURL); 
		req.Text = saveJSON;
		req.headers.Add ("Content-Type", "application/json");
		yield return req.Send();
		
		if (req.exception == null && req.response.status < 400) {
			callback(new PlayRecord(req.response.Text));
		} else {
			callback(null);
		}
	}
} 
