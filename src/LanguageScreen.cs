/*
 * Language picker that steps through the languages list, shows the choice and, on Apply, calls
 * Language.SwitchLanguage and raises LanguageChanged.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LanguageScreen : MonoBehaviour 
{
	public static event Action<LanguageCode> LanguageChanged;

	public tk2dTextMesh languageName;
	public tk2dSprite languageNameSprite;
	public Animator animator;
	public List<LanguageCode> languages = new List<LanguageCode>();
	int currentIndex = 0;
	bool closed = false;

	string GetLanguageNameForCode(LanguageCode langCode)
	{
		switch (langCode) 
		{
			case LanguageCode.EN:
				return "English";
			case LanguageCode.FR:
				return "French";
			case LanguageCode.IT:
				return "Italian";
			case LanguageCode.RU:
				return "Russian";
			case LanguageCode.TR:
				return "Turkish";
			case LanguageCode.AR:
				return "Arabic";
			case LanguageCode.ES:
				return "Spanish";
			case LanguageCode.PT:
				return "Portuguese";
			case LanguageCode.ZH:
				return "Chinese";
			case LanguageCode.KO:
				return "Korean";
			case LanguageCode.JA:
				return "Japanese";
			default:
				return "English";
		}
	}

	/// <summary>
	/// Returns 0 when the code is not in the list, so the first entry is shown.
	/// </summary>
	int GetIndexForLanguage(LanguageCode langCode)
	{
		for (int i = 0; i < languages.Count; i++) 
		{
			if(languages[i] == langCode)
			{
				return i;
			}
		}
		return 0;
	}

	void Awake() 
	{
		currentIndex = GetIndexForLanguage(Language.CurrentLanguage());
		UpdateCurrentLanguage();
	}

	void UpdateCurrentLanguage()
	{
		// Index 0 is shown as uppercase text; every other entry uses a sprite named after the
		// lowercase language name, e.g. Korean uses the sprite korean.
		if (currentIndex == 0) 
		{
			languageName.text = GetLanguageNameForCode(languages[currentIndex]).ToUpper();
			languageName.gameObject.SetActive(true);
			languageNameSprite.gameObject.SetActive(false);
		}
		else 
		{
			languageName.gameObject.SetActive(false);
			languageNameSprite.gameObject.SetActive(true);
			languageNameSprite.SetSprite(GetLanguageNameForCode(languages[currentIndex]).ToLower());
		}
	}

	public void Close()
	{
		if (!closed) 
		{
			closed = true;
			animator.Play("Outro");
			// closed makes further calls do nothing during the 0.6 seconds before destruction.
			Destroy(gameObject, 0.6f);
		}
	}

	public void Previous()
	{
		currentIndex--;
		// Wraps around: with three languages, Previous from 0 gives 2 and Next from 2 gives 0.
		if(currentIndex < 0) 
		{
			currentIndex = languages.Count - 1;
		}

		UpdateCurrentLanguage();

	}

	public void Next ()
	{
		currentIndex++;
		if(currentIndex > languages.Count - 1) 
		{
			currentIndex = 0;
		}

		UpdateCurrentLanguage();
	}

	public void Apply()
	{
		try
		{
			// Any exception, from the switch or from a listener, is caught and ignored; a throwing
			// listener stops later listeners from running.
			Language.SwitchLanguage(languages[Mathf.Max(0, currentIndex)]);
			if(LanguageChanged != null)
			{
				LanguageChanged(languages[Mathf.Max(0, currentIndex)]);
			}
		}
		catch 
		{

		}
	}
}
