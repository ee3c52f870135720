/*
 * Holds the users endpoint URL built from the Arcade API settings; its Start and Update are empty.
 */
using UnityEngine;

using SimpleJSON;

public class ArcadePlayer : Arcade {

	private static string rootKey = "users";
	private static string collectionKey = "users";

	private static string url = Arcade.apiAddress+"/"+Arcade.apiVersion+"/"+apiToken+"/"+collectionKey+"/";



	void Start () {
	
	}
	
	void Update () {
	
	}
}
