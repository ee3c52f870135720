/*
 * Receives animation events for achievement banners and holds a routine that plays the intro
 * video.
 */
using UnityEngine;
using System.Collections;

public class AnimationCallback : MonoBehaviour
{
	public GameObject referenceObject;

	bool didPlay;
	
	// Called by Tk2dAnimatorController
	public void AnimationFinished(string animName)
	{	
	}
	
	//Called by animation callback
	public void FinishedAnimation(string name)
	{
		// The parent must carry an AchievementBanner, whose ID is then removed from the queue.
		if(name == "achievement_group_move_in")
		{
			//This one is fired when the second part is also done.
			Game.RemoveFromAchievementQueue(this.transform.parent.gameObject.GetComponent<AchievementBanner>().achievementID);
		}
	}

	IEnumerator PlayIntroVideo()
	{
		// Input cancels the movie. Both branches then load the title screen, but if the tutorial
		// key reads 0, which is also what a missing key returns, the tutorial is first marked
		// dirty and saved.
		Handheld.PlayFullScreenMovie("Videos/Intro_Video.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
		if(PlayerPrefs.GetInt("Game_Tutorial_Played") == 0)
		{			
			//The tutorial is dirty...
			PlayerPrefs.SetInt("Game_Tutorial_Dirty", 1);
			PlayerPrefs.Save();
			Application.LoadLevel("TitleScreen");
		}
		else
		{
			Application.LoadLevel("TitleScreen");
		}
		
		yield return null;
	}
}
