/*
 * Stand-in for SoundManagerPro's SoundManager: keeps the music connection that plays (one
 * connection per level name, made on first use), the last sound effect played and the music and
 * sound-effect mute flags. Nothing is heard. Only the members the game calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	static readonly Dictionary<string, SoundConnection> connections = new Dictionary<string, SoundConnection>();
	static SoundConnection currentConnection;
	static AudioClip lastSFX;
	static bool musicMuted;
	static bool sfxMuted;

	public static void PlayConnection(string levelName, bool isCustomLevel = false, int startSongIndex = 0)
	{
		SoundConnection connection = GetSoundConnectionForThisLevel(levelName);
		if (connection == null)
		{
			connection = new SoundConnection(levelName);
			connections[levelName] = connection;
		}
		PlayConnection(connection);
	}

	public static void PlayConnection(SoundConnection connection)
	{
		currentConnection = connection;
	}

	public static SoundConnection GetCurrentSoundConnection()
	{
		return currentConnection;
	}

	public static SoundConnection GetSoundConnectionForThisLevel(string levelName)
	{
		SoundConnection connection;
		connections.TryGetValue(levelName, out connection);
		return connection;
	}

	// Forgets the level's connection; if it was playing, the music stops.
	public static void RemoveSoundConnectionForLevel(string levelName)
	{
		SoundConnection connection = GetSoundConnectionForThisLevel(levelName);
		if (connection == null)
			return;
		connections.Remove(levelName);
		if (currentConnection == connection)
			currentConnection = null;
	}

	public static void PlaySFX(AudioClip clip, bool looping)
	{
		if (clip != null && !sfxMuted)
			lastSFX = clip;
	}

	public static void PlaySFX(GameObject source, AudioClip clip, bool looping)
	{
		PlaySFX(clip, looping);
	}

	public static void MuteMusic(bool mute)
	{
		musicMuted = mute;
	}

	public static void MuteSFX(bool mute)
	{
		sfxMuted = mute;
	}
}
