/*
 * Stand-in for Prime31 Localization's Language: the current language and its strings, read from
 * Resources/Localization/<code> (lines "[sheet title]" start a sheet, lines "KEY=text" fill it).
 * Get returns the key itself where no sheet holds it. PPLanguage reads the private statics
 * currentEntrySheets and currentLanguage by reflection. Only the members the game calls.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Prime31.Localization
{
	public static class Language
	{
		private static LanguageCode currentLanguage = LanguageCode.EN;
		private static Dictionary<string, Dictionary<string, string>> currentEntrySheets = LoadSheets(LanguageCode.EN);

		public static LanguageCode CurrentLanguage()
		{
			return currentLanguage;
		}

		public static void SwitchLanguage(LanguageCode language)
		{
			currentLanguage = language;
			currentEntrySheets = LoadSheets(language);
		}

		// Without a sheet title every sheet is searched.
		public static string Get(string key, string sheetTitle = null)
		{
			string text;
			foreach (KeyValuePair<string, Dictionary<string, string>> sheet in currentEntrySheets)
			{
				if ((sheetTitle == null || sheet.Key == sheetTitle) && sheet.Value.TryGetValue(key, out text))
				{
					return text;
				}
			}
			return key;
		}

		private static Dictionary<string, Dictionary<string, string>> LoadSheets(LanguageCode language)
		{
			Dictionary<string, Dictionary<string, string>> sheets = new Dictionary<string, Dictionary<string, string>>();
			TextAsset file = (TextAsset)Resources.Load("Localization/" + language, typeof(TextAsset));
			Dictionary<string, string> sheet = null;
			foreach (string rawLine in file.text.Split('\n'))
			{
				string line = rawLine.TrimEnd('\r');
				int equals = line.IndexOf('=');
				if (line.StartsWith("[") && line.EndsWith("]"))
				{
					sheet = new Dictionary<string, string>();
					sheets[line.Substring(1, line.Length - 2)] = sheet;
				}
				else if (sheet != null && equals > 0)
				{
					sheet[line.Substring(0, equals)] = line.Substring(equals + 1).Replace("\\n", "\n");
				}
			}
			return sheets;
		}
	}
}
