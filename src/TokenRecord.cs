/*
 * Asks the arcade service for an e-mail token by posting the player's address as JSON to the
 * tokens endpoint, then reports success through a callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using SimpleJSON;

public class TokenRecord : Arcade
{

	public TokenRecord()
	{
		
	}
	private static string saveURL = Arcade.apiAddress + "/" + apiVersion + "/" + apiToken + "/tokens";

	public static IEnumerator Create(string userEmail, System.Action<bool> callback) {
		//now we send a request!
		HTTP.Request req = new HTTP.Request("POST", saveURL);
		req.Text = "{\"_user\": \"123456789012345678901234\", \"userEmail\": \"" + EscapeJsonString(userEmail) + "\"}";
		req.headers.Add("Content-Type","application/json");
		yield return req.Send();
		// Success means the request threw nothing and the status is below 400, so 201 passes and
		// 404 fails.
		if (req.exception == null && req.response.status < 400)
			callback(true);
		else
			callback(false);
	}

	private static string EscapeJsonString(string text) {
		if (text == null)
			return "";
		StringBuilder sb = new StringBuilder(text.Length);
		foreach (char c in text) {
			switch (c) {
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				default:
					if (c < ' ')
						sb.Append("\\u").Append(((int)c).ToString("x4"));
					else
						sb.Append(c);
					break;
			}
		}
		return sb.ToString();
	}
}
