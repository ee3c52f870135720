/*
 * Serializable struct for one level's title, id, character and its image data, all stored as
 * strings.
 */
using System;

[Serializable]
public struct levelOptions
{
	public string levelTitle;
	public string id;
	public string glyphImageThumbData;
	public string glyphImageFullData;
	public string levelImageThumbData;
	public string levelImageFullData;
		public string levelCharacter;

}
