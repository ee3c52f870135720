/*
 * Loads the last saved scene when this object is clicked.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {

	public string Destination;
	public AppStateManager appStateManager;

	void Awake ()
	{
		UIEventListener.Get(gameObject).onClick += goDestination;
	}

	// Use this for initialization
	void Start () {
		// Replaces any value set in the inspector. If no previous scene was saved, it falls back
		// to "myProjects".
		Destination = PlayerPrefs.GetString("previousLevel", "myProjects");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void goDestination (GameObject sender)
	{
		if (!string.IsNullOrEmpty(Destination))
		{
			Application.LoadLevel(Destination);
		}
	}

}
