/*
 * Drives one settings-screen button whose behaviour is picked by its type. On enable it subscribes
 * to the tk2dUIItem click event, and music or SFX buttons reapply the saved mute flag to
 * SoundManager and to the disabled background. On disable it unsubscribes. Each click toggles or
 * sets one setting and updates the pause screen, the live mobile controls or the story intro where
 * they exist. It then writes the choice to PlayerPrefs so the next OnEnable restores it.
 */
using System;
using UnityEngine;

public class SettingsButton : MonoBehaviour
{
	//Types of buttons
	public enum Type 
	{
		None = 0,
		Close = 1,
		Music = 2,
		SFX = 3,
		ChangeControlLeft = 4,
		ChangeControlRight = 5,
		Dpad = 6,
		Slider = 7
	}
	//Interface
	public Type type;
	public GameObject enabledBG;
	/// <summary>
	/// Only disabledBG is switched here, and it is shown while the matching sound is muted.
	/// </summary>
	public GameObject disabledBG;

	//Initialize Materials
	void OnEnable ()
	{
		//Add OnClick method
		this.GetComponent<tk2dUIItem>().OnClick += OnClick;

		if(type == Type.Music)
		{
			// A missing key reads as 0, so a fresh install starts with music on; stored values
			// other than 0 or 1 change nothing.
			int gameMusicOff = PlayerPrefs.GetInt("Game_Music_Off");
			
			if(gameMusicOff == 1)
			{
				SoundManager.MuteMusic(true);
				this.disabledBG.SetActive(true);
			}
			
			if(gameMusicOff == 0)
			{
				SoundManager.MuteMusic(false);
				this.disabledBG.SetActive(false);
			}
		}
		
		if(type == Type.SFX)
		{
			int gameSfxOff = PlayerPrefs.GetInt("Game_SFX_Off");
			
			if(gameSfxOff == 1)
			{
				SoundManager.MuteSFX(true);
				this.disabledBG.SetActive(true);
			}
			
			if(gameSfxOff == 0)
			{
				SoundManager.MuteSFX(false);
				this.disabledBG.SetActive(false);
			}
		}
		

	}

	//Disable Methods
	void OnDisable ()
	{
		// Removing the handler pairs with the += in OnEnable, so repeated enable cycles do not
		// stack handlers and one click toggles only once.
		this.GetComponent<tk2dUIItem>().OnClick -= OnClick;
	}
	
	//On Click logic
	void OnClick ()
	{
		//Music
		if(type == Type.Music)
		{
			int gameMusicOff = PlayerPrefs.GetInt("Game_Music_Off");
			
			if(gameMusicOff == 1)
			{
				PlayerPrefs.SetInt("Game_Music_Off" , 0);
				SoundManager.MuteMusic(false);
				this.disabledBG.SetActive(false);
			}

			// This tests the local value read before the first branch, so after switching 1 to 0
			// above it does not flip back within the same click.
			if(gameMusicOff == 0)
			{
				PlayerPrefs.SetInt("Game_Music_Off" , 1);
				SoundManager.MuteMusic(true);
				this.disabledBG.SetActive(true);
			}
		}

		//SFX
		if(type == Type.SFX)
		{
			int gameSfxOff = PlayerPrefs.GetInt("Game_SFX_Off");
			
			if(gameSfxOff == 1)
			{
				PlayerPrefs.SetInt("Game_SFX_Off" , 0);
				SoundManager.MuteSFX(false);
				this.disabledBG.SetActive(false);
			}
			
			if(gameSfxOff == 0)
			{
				PlayerPrefs.SetInt("Game_SFX_Off" , 1);
				SoundManager.MuteSFX(true);
				this.disabledBG.SetActive(true);
			}
		}

		//Close button
		if(type == Type.Close)
		{
			PauseScreen.manager.pauseScreen.SetActive(true);
			PauseScreen.manager.settingsScreen.SetActive(false);
		}

		//Dpad
		if(type == Type.Dpad)
		{
			// 1 selects the dpad scheme and 2 the slider; each listener is updated only if it
			// currently exists, and then the choice is stored.
			Controls.dpadControlType = Controls.DPAD;
			
			if(PauseScreen.manager)
			{
				PauseScreen.manager.currentDpadOption = Controls.dpadControlType;
				PauseScreen.manager.UpdateDpadOption();
			}

			if(Controls.mobileControls != null)
			{
				Controls.mobileControls.UpdateDpadControlScheme();
			}

			if(StoryModeIntro.manager)
			{
				StoryModeIntro.manager.PressedControlType();
			}
		
			PlayerPrefs.SetInt("Settings_Dpad_Option",Controls.dpadControlType);
		}

		//Slider
		if(type == Type.Slider)
		{
			Controls.dpadControlType = Controls.SLIDER;

			if(PauseScreen.manager)
			{
				PauseScreen.manager.currentDpadOption = Controls.dpadControlType;
				PauseScreen.manager.UpdateDpadOption();
			}

			if(Controls.mobileControls != null)
			{
				Controls.mobileControls.UpdateDpadControlScheme();
			}

			if(StoryModeIntro.manager)
			{
				StoryModeIntro.manager.PressedControlType();
			}

			PlayerPrefs.SetInt("Settings_Dpad_Option",Controls.dpadControlType);
		}

		//Change Control Left
		if(type == Type.ChangeControlLeft)
		{
			int optionValue = PauseScreen.manager.currentButtonOption;
			optionValue--;

			// Options cycle through 1 to 4: from 1, decrementing gives 0, which wraps to 4.
			if(optionValue < 1)
			{
				optionValue = 4;
			}

			if(PauseScreen.manager)
			{
				PauseScreen.manager.currentButtonOption = optionValue;
				PauseScreen.manager.UpdateButtonOption();
			}

			Controls.buttonControlType = optionValue;
			
			if(Controls.mobileControls != null)
			{
				Controls.mobileControls.UpdateButtonControlScheme();
			}
			
			PlayerPrefs.SetInt("Settings_Button_Option",optionValue);
		}

		//Change Control Right
		if(type == Type.ChangeControlRight)
		{
			int optionValue = PauseScreen.manager.currentButtonOption;
			optionValue++;
			
			// From 4, incrementing gives 5, which wraps back to 1.
			if(optionValue >4)
			{
				optionValue = 1;
			}


			if(PauseScreen.manager)
			{
				PauseScreen.manager.currentButtonOption = optionValue;
				PauseScreen.manager.UpdateButtonOption();
			}
			
			Controls.buttonControlType = optionValue;

			if(Controls.mobileControls != null)
			{
				Controls.mobileControls.UpdateButtonControlScheme();
			}
			
			PlayerPrefs.SetInt("Settings_Button_Option",optionValue);
		}
	}
}
