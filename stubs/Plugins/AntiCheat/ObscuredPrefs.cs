/*
 * Stand-in for Anti-Cheat Toolkit's ObscuredPrefs: the same keys and values, kept through
 * UnityEngine.PlayerPrefs without encryption. Only the members the game calls.
 */
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		public static int GetInt(string key)
		{
			return PlayerPrefs.GetInt(key);
		}

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
		}

		public static void Save()
		{
			PlayerPrefs.Save();
		}
	}
}
