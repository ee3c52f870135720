/*
 * Coroutines for the users endpoint: search by name, fetch by id, fetch the first user, save,
 * verify, log in and register. Each sends one HTTP request and waits for it. Each then calls back
 * with a UserRecord built from the response text, or null on an exception or error status.
 * Caller-supplied text goes through jsonEscape before being placed inside JSON conditions or the
 * registration body.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

using SimpleJSON;

public class ArcadeUser : Arcade {

	public delegate void FindAllCallback(UserRecord users);

	private static string rootKey = "user";
	private static string collectionKey = "users";

	private static string url = Arcade.apiAddress+"/"+Arcade.apiVersion+"/"+apiToken+"/"+collectionKey+"/";

	/// <summary>
	/// Example: a"b\ becomes a\"b\\. Null is returned as is.
	/// </summary>
	private static string jsonEscape(string value){
		if(value == null){
			return value;
		}
		return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
	}

	/// <summary>
	/// The default "blank" means no filter, which requests the whole collection. Otherwise
	/// Regex.Escape makes the term match literally, and jsonEscape keeps it valid in JSON. For
	/// example, a.b becomes a\.b and then a\\.b, and "$options":"i" makes the match
	/// case-insensitive.
	/// </summary>
	public static IEnumerator findAll(FindAllCallback callback, string searchTerms="blank") {
		string findUrl = url;
		if(searchTerms != "blank"){
			string safeTerms = searchTerms == null ? null : jsonEscape(Regex.Escape(searchTerms));
			findUrl = ""+url+"?conditions={\"userName\":{\"$regex\":\""+safeTerms+"\",\"$options\":\"i\"}}&cache=false";
		}
		HTTP.Request req = new HTTP.Request( "GET", findUrl);
		yield return req.Send();

		if (req.exception == null && req.response.status < 400) {
			// The whole body, even a list, is handed to one UserRecord.
			UserRecord users = new UserRecord(req.response.Text);
			callback(users);
		} else {
			callback(null);
		}

	}


	public static IEnumerator findOne(string id, System.Action<UserRecord> callback) {
		string getUrl = url+id+"?cache=false";
		HTTP.Request req = new HTTP.Request( "GET", getUrl);
		yield return req.Send();

		if (req.exception == null && req.response.status == 200) {
			UserRecord user = new UserRecord(req.response.Text);
			callback(user);
		} else {
			callback(null);
		}
	}

	/// <summary>
	/// limit=1 keeps the reply small; Arcade.Reachable uses this as a reachability check.
	/// </summary>
	public static IEnumerator findFirst(System.Action<UserRecord> callback) {
		string getUrl = url+"?limit=1&cache=false";
		HTTP.Request req = new HTTP.Request( "GET", getUrl  );
		yield return req.Send();

		// HTTP 200 - success!
		if (req.exception == null && req.response.status == 200) {
			UserRecord user = new UserRecord(req.response.Text);
			callback(user);
		} else {
			callback(null);
		} 
	}
	public static IEnumerator SaveUser(string worldJSON, System.Action<UserRecord> callback){
		//ensures that the url has a server ID attached
		string saveURL = url+""+JSON.Parse(worldJSON)["_id"].ToString().Trim(new char[]{'"'});
		HTTP.Request req = new HTTP.Request( "PUT", saveURL  );
		req.Text = worldJSON;
		req.headers.Add("Content-Type", "application/json");
		yield return req.Send();

		if (req.exception == null && req.response.status < 400) {
			callback(new UserRecord(req.response.Text));
		} else {
			callback(null);
		}
	}

	public static IEnumerator userVerify(string userID, string userPass, System.Action<UserRecord> callback) {
		// userPass is sent as the _creator condition value, escaped.
		HTTP.Request req = new HTTP.Request( "GET", url+userID+"?conditions={\"_creator\":\""+jsonEscape(userPass)+"\"}");
		yield return req.Send();
		

		if (req.exception == null && req.response.status < 400) {
			UserRecord user = new UserRecord(req.response.Text);
			callback(user);
		} else {
			callback(null);
		}
	}
	
	
	public static IEnumerator userLogin(string userEmail, string userPass, System.Action<UserRecord> callback){
		HTTP.Request req = new HTTP.Request( "GET", (url+"?conditions={\"userEmail\":\""+jsonEscape(userEmail)+"\",\"_creator\":\""+jsonEscape(userPass)+"\"}"));
		yield return req.Send();
		// Logs the status whenever any response exists, before success is checked.
		if (req.response != null) {
			Debug.LogError (req.response.status);
		}
		if (req.exception == null && req.response.status < 400) {
			UserRecord user = new UserRecord(req.response.Text);
			callback(user);
		} else {
			callback(null);
		}
	}
	
	
	/// <summary>
	/// If username, email or password is null, no request is sent and the callback gets (null,
	/// null). A null avatar is concatenated as empty text.
	/// </summary>
	public static IEnumerator userRegister(string avatar, string username, string email, string password, System.Action<string, UserRecord> callback){
		//Registers a new user with the system
			if(username != null && email != null && password != null){
			HTTP.Request req = new HTTP.Request( "POST", url);
			
			// userPoints is sent as the string "0", not a number.
			UserRecord newUser = new UserRecord("{\"userName\":\""+jsonEscape(username)+"\",\"userEmail\":\""+jsonEscape(email)+"\",\"password\":\""+jsonEscape(password)+"\",\"userAvatar\":\""+jsonEscape(avatar)+"\",\"userPoints\":\"0\"}");
			req.Text = newUser.stringJSONValue;
			req.headers.Add("Content-Type", "application/json");
			yield return req.Send();
			
			if (req.exception == null && req.response.status < 400) {
				callback (req.response.Text, new UserRecord(req.response.Text));
			} else {
				// On an error status the callback still gets the raw response text, so the caller
				// can show it.
				callback(req.response.Text, null);
			}
		} else {
			callback(null, null);
		}
		
	}
}
