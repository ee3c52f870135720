/*
 * Helpers over the Prime31 Localization Language class: they swap every NGUI label's font to one
 * suited to the current language, and translate space-separated word lists forward (key to text)
 * and backward (text to key). The backward lookup and the currentLanguage property read Language's
 * private static fields through reflection, so they depend on those field names. Word lists are
 * what user names are built from: registration stores keys, and profiles turn them back into text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using Language = Prime31.Localization.Language;
using VariableSubstitutor = Prime31.Localization.VariableSubstitutor;
using LanguageCode = Prime31.Localization.LanguageCode;

public static class PPLanguage 
{
    /// <summary>
    /// English leaves labels as they are. Every other language gets a single font: the default
    /// resource, unless a JP, ZH, KO or listed European code picks another. Passing true includes
    /// inactive children, so hidden panels are updated too.
    /// </summary>
    public static void updateParentFont(GameObject parent)
	{
		string langCode = Language.CurrentLanguage().ToString();
		if(langCode == "EN")
		{
			return;
		}
		
		string[] weirdLanguageCase = new string[]{"FR", "IT", "ES", "PT", "TR"};
		Font newLanguageFont = (Font)Resources.Load("Fonts/FREDFREDBURGERARA-REGULAR", typeof(Font));
		
		if(langCode == "JP")
		{
			newLanguageFont = (Font)Resources.Load("PP/Fonts/HiraginoKakuGothicProW6", typeof(Font));
		}
		else if(langCode == "ZH")
		{
			newLanguageFont = (Font)Resources.Load("PP/Fonts/HiraginoKakuGothicProW3", typeof(Font));
		}
		else if(langCode == "KO")
		{
			newLanguageFont = (Font)Resources.Load("PP/Fonts/AdobeGothicStd", typeof(Font));
		}
		else if(Array.IndexOf(weirdLanguageCase, langCode) > -1)
		{
			newLanguageFont = (Font)Resources.Load("PP/Fonts/ArialBold", typeof(Font));
		}
		foreach(UILabel label in parent.GetComponentsInChildren<UILabel>(true))
		{
			label.ambigiousFont = newLanguageFont;
		}
	}

	/// <summary>
	/// Makes the same font choice as updateParentFont, but applies it under the object named "UI
	/// Root". If no such object exists, Find returns null and the loop throws
	/// NullReferenceException.
	/// </summary>
	public static void updateRootFont()
	{
		string langCode = Language.CurrentLanguage().ToString();
		if(langCode == "EN")
		{
			return;
		}
		
		string[] weirdLanguageCase = new string[]{"FR", "IT", "ES", "PT", "TR"};
		Font newLanguageFont = (Font)Resources.Load("Fonts/FREDFREDBURGERARA-REGULAR", typeof(Font));
		
		if(langCode == "JP")
		{
			newLanguageFont = (Font)Resources.Load("PP/Fonts/HiraginoKakuGothicProW6", typeof(Font));
		}
		else if(langCode == "ZH")
		{
			newLanguageFont = (Font)Resources.Load("PP/Fonts/HiraginoKakuGothicProW3", typeof(Font));
		}
		else if(langCode == "KO")
		{
			newLanguageFont = (Font)Resources.Load("PP/Fonts/AdobeGothicStd", typeof(Font));
		}
		else if(Array.IndexOf(weirdLanguageCase, langCode) > -1)
		{
			newLanguageFont = (Font)Resources.Load("PP/Fonts/ArialBold", typeof(Font));
		}
		foreach(UILabel label in GameObject.Find("UI Root").GetComponentsInChildren<UILabel>(true))
		{
			label.ambigiousFont = newLanguageFont;
		}
	}
	
	/// <summary>
	/// Reverse lookup: returns the key whose text in the given sheet equals translation, found
	/// through FindKeyByValue. A missing sheet logs an error and yields an empty string.
	/// </summary>
	public static string rGet(string translation, string sheet)
	{
		var sheets = rLanguageSheets;
		if (sheets == null || !sheets.ContainsKey(sheet))
		{
			Debug.LogError("The sheet with title \"" + sheet + "\" does not exist!");
			return string.Empty;
		}
		
		var entries = sheets[sheet];

        return entries.FindKeyByValue(translation);
	}
	
	public static string multiString(string multipleStrings, string sheet)
	{
		if (string.IsNullOrEmpty(multipleStrings))
		{
			return string.Empty;
		}
		
		string result = string.Empty;
		// Splits on single spaces, so "A B C" becomes three Language.Get lookups joined by one
		// space each; the trailing space is trimmed.
		string[] words = multipleStrings.Split(' ');
		foreach(string word in words)
		{
			result += Language.Get(word, sheet) + " ";
		}
		result = result.TrimEnd(' ');
		return result;
	}
	
	public static string multiReverse(string multipleStrings, string sheet)
	{
		string result = string.Empty;
		string[] words = multipleStrings.Split(' ');
        foreach (string word in words)
        {
            result += rGet(word, sheet) + " ";
        }
		result = result.TrimEnd(' ');
		return result;
	}

    /// <summary>
    /// Reads Language's private static currentEntrySheets field: a map from sheet title to that
    /// sheet's key-to-text entries for the loaded language.
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> rLanguageSheets
	{
		get
		{
            Type langClass = typeof(Language);
		    FieldInfo english = langClass.GetField("currentEntrySheets", BindingFlags.NonPublic | BindingFlags.Static);
		    var sheets = english.GetValue(null) as Dictionary<string, Dictionary<string, string>>;
			return sheets;
		}
	}
	
	public static LanguageCode currentLanguage
	{
		get
		{
            Type langClass = typeof(Language);
            FieldInfo english = langClass.GetField("currentLanguage", BindingFlags.NonPublic | BindingFlags.Static);
		    var lag = (LanguageCode)english.GetValue(null);
			return lag;
		}
	}
}
