/*
 * Plays two logo videos and the intro video in order, each after a 0.3 second pause. It then flags
 * the tutorial for setup if it was never played and loads the title screen.
 */
using UnityEngine;
using System.Collections;

public class TitleCardsScreen : MonoBehaviour {
	
	
	private bool skipPressed = false;
	public GameObject pp;
	public GameObject gf;
	
	void Start()
	{
 		base.StartCoroutine("PlayIntroVideos");
	}


	void Update ()
	{
	}
	
	public void Skip ()
	{
	}

	IEnumerator PlayIntroVideos()
	{
			yield return new WaitForSeconds(0.3f);
		
			// CancelOnInput lets a tap end each video early.
			Handheld.PlayFullScreenMovie ("Videos/Loader_PelvaNix.mp4",
				Color.black,
				FullScreenMovieControlMode.CancelOnInput, 
				FullScreenMovieScalingMode.AspectFill);
			yield return new WaitForSeconds(0.3f);
			Handheld.PlayFullScreenMovie ("Videos/Loader_Mirenix.mp4",
				Color.black,
				FullScreenMovieControlMode.CancelOnInput,
				FullScreenMovieScalingMode.AspectFill);
			yield return new WaitForSeconds(0.3f);
		
			Handheld.PlayFullScreenMovie ("Videos/Intro_Video.mp4",
				Color.black,
				FullScreenMovieControlMode.CancelOnInput,
				FullScreenMovieScalingMode.AspectFill);
		
			// GetInt returns 0 when the key is unset, so a first run counts as unplayed.
			if(PlayerPrefs.GetInt("Game_Tutorial_Played") == 0)
			{
				PlayerPrefs.SetInt("Game_Tutorial_Dirty", 1);
				PlayerPrefs.Save();
				Application.LoadLevel("TitleScreen");
			}
			else
			{
				// else go to the Title Screen
				Application.LoadLevel("TitleScreen");
			}
			yield return null;
	}
}
