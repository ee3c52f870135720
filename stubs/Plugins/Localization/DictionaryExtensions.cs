/*
 * Stand-in for the dictionary helper that PPLanguage's reverse lookup calls on a sheet:
 * FindKeyByValue gives the first key whose text equals the value, or the value itself where no
 * entry holds it (the mirror of Language.Get returning the key).
 */
using System.Collections.Generic;

namespace Prime31.Localization
{
	public static class DictionaryExtensions
	{
		public static string FindKeyByValue(this Dictionary<string, string> entries, string value)
		{
			foreach (KeyValuePair<string, string> entry in entries)
			{
				if (entry.Value == value)
				{
					return entry.Key;
				}
			}
			return value;
		}
	}
}
