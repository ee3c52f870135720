/*
 * Keeps named registries of clips for sound effects, music and voice-over, and routes playback,
 * pausing, stopping and muting across a pool of sound-effect sources plus one music source and one
 * voice-over source. Clips registered by path are loaded from Resources under a folder for their
 * category. The pause, stop and mute calls that take a name look the clip up in the sound-effect
 * registry and act on every pooled source holding it. The PlaySoundEffect calls skip the registry:
 * they load from the Audio resource folder and hand the clip to SoundManager.
 */
using UnityEngine;
using System.Collections.Generic;

// this class is a static reference to all sounds that need to be played
// it will store a reference to all sounds that need to be played
public static class Audio
{
    // use a dictionary to keep track of all used sound effects
    // this will eliminate duplicates
    static Dictionary<string, AudioClip> soundEffects = new Dictionary<string, AudioClip>();
    static Dictionary<string, AudioClip> music = new Dictionary<string, AudioClip>();
    static Dictionary<string, AudioClip> voiceOver = new Dictionary<string, AudioClip>();

    // this will hold references to player spawned sfx that come from the object pool
    static List<AudioSource> sfxAudioSources = new List<AudioSource>();
    // this will hold references to dedicated sources for music and voice overs
    static AudioSource musicAudioSource = null;
    static AudioSource voiceOverAudioSource = null;

    // this will store currently paused sound effects
    static List<AudioSource> pausedSFX = new List<AudioSource>();

    /// <summary>
    /// Pool size used by SetMaximumSFXAudioSources; the pool is only built when that method runs.
    /// </summary>
    static int maximumSFXAudioSources = 10;

    /// <summary>
    /// Folder prefixes put in front of the path passed to the register methods to form a Resources
    /// path, e.g. a path of "Jump" becomes Audio/SoundEffects/Jump for a sound effect.
    /// </summary>
    static string sfxFiles = "Audio/SoundEffects/";
    static string musicFiles = "Audio/Music/";
    static string voiceOverFiles = "Audio/VoiceOver/";

    /// <summary>
    /// Parent for the pooled source objects; while it is null they are created at the scene root.
    /// </summary>
    static Transform audioFolder = null;

    /// <summary>
    /// Rebuilds the pool: every existing pooled GameObject is destroyed, the list is emptied, and
    /// max new objects are created, each with one AudioSource and named by its index. Sources that
    /// are still playing are cut off, and a max of zero or less leaves the pool empty.
    /// </summary>
    public static void SetMaximumSFXAudioSources(int max)
    {
        maximumSFXAudioSources = max;

        // clean up old AudioSources
        for(int i = 0; i < sfxAudioSources.Count; i++)
        {
            if(sfxAudioSources[i] != null)
            {
                Object.Destroy(sfxAudioSources[i].gameObject);
            }
        }

        sfxAudioSources.Clear();
        // this will instantiate our pool of audioSources
        for (int i = 0; i < maximumSFXAudioSources; i++)
        {
            GameObject temp = new GameObject("SFX Audio Source " + i);
            AudioSource tempSource = temp.AddComponent<AudioSource>();
            temp.transform.parent = audioFolder;
            sfxAudioSources.Add(tempSource);
        }
    }

    /// <summary>
    /// Dictionary.Add throws if the name is already registered, so this overload must run only once
    /// per name; a missing or non-clip asset is stored as null.
    /// </summary>
    public static void RegisterSoundEffect(string name, string pathName)
    {
        AudioClip clip = LoadAudioClip(sfxFiles + pathName);
        soundEffects.Add(name, clip);
    }

    /// <summary>
    /// Keys the clip by its asset name; a later clip with the same name is ignored, so the first
    /// registration wins.
    /// </summary>
    public static void RegisterSoundEffect(AudioClip clip)
    {
        if (clip == null)
        {
            return;   
        }

        if (!soundEffects.ContainsKey(clip.name))
        {
            soundEffects.Add(clip.name, clip);
        }
    }

    /// <summary>
    /// Registers the sound effect.
    /// </summary>
    /// <param name='name'>
    /// Name.
    /// </param>
    /// <param name='file'>
    /// File.
    /// </param>
    public static void RegisterSoundEffect(string name, AudioClip file)
    {
        // Empty names and null clips are dropped silently, and for a name that already exists the
        // earlier clip is kept.
        if(name == string.Empty)
        {
            return;
        }

        if(file == null)
        {
            return;
        }

        if(!soundEffects.ContainsKey(name))
        {
            soundEffects.Add(name, file);
        }
    }

    /// <summary>
    /// Like the path-based sound-effect overload, this throws on a duplicate name.
    /// </summary>
    public static void RegisterMusic(string name, string pathName)
    {
        AudioClip clip = LoadAudioClip(musicFiles + pathName);
        
        music.Add(name, clip);
    }

    public static void RegisterVoiceOver(string name, string pathName)
    {
        AudioClip clip = LoadAudioClip(voiceOverFiles + pathName);
        
        voiceOver.Add(name, clip);
    }

    public static void PlaySoundEffectClip(AudioClip audioclip)
    {
        // Playback is handed to SoundManager; the pooled sources in this class are not involved.
        SoundManager.PlaySFX(audioclip, false);
    }

    public static void PlaySoundEffect(string name)
    {
        // The direct cast throws if the asset at Audio/name is not an AudioClip, while a missing
        // asset passes null on to SoundManager.
        AudioClip clip = (AudioClip)Resources.Load("Audio/"+name);
        SoundManager.PlaySFX(clip, false);
    }

    public static void PlaySoundEffect(string name, GameObject gO)
    {
        AudioClip clip = (AudioClip)Resources.Load("Audio/"+name);
        // Same load as the overload above, with gO also passed to SoundManager.
        SoundManager.PlaySFX(gO, clip, false);
    }

    public static void PlayMusic(string name)
    {
        // Whatever is on the music source is stopped before the clip is swapped; a name never
        // given to RegisterMusic throws KeyNotFoundException.
        musicAudioSource.Stop();
        musicAudioSource.clip = music[name];
        musicAudioSource.Play();
    }

    public static void PlayVoiceOver(string name)
    {
        voiceOverAudioSource.Stop();
        voiceOverAudioSource.clip = voiceOver[name];
        voiceOverAudioSource.Play();
    }

    public static void PauseSoundEffect(string name)
    {
        for(int i = 0; i < sfxAudioSources.Count; i++)
        {
            // soundEffects[name] throws for an unregistered name; only sources that hold that clip
            // and are currently playing get paused.
            if(sfxAudioSources[i].clip == soundEffects[name] && sfxAudioSources[i].isPlaying)
            {
                sfxAudioSources[i].Pause();
            }
        }
    }

    public static void PauseAllSoundEffects()
    {
        for(int i = 0; i < sfxAudioSources.Count; i++)
        {
            if(sfxAudioSources[i].isPlaying)
            {
                // Each playing source is recorded in pausedSFX before it is paused.
                pausedSFX.Add(sfxAudioSources[i]);
                sfxAudioSources[i].Pause();
            }
        }
    }

    public static void PauseMusic()
    {
        if(musicAudioSource.isPlaying)
        {
            musicAudioSource.Pause();
        }
    }

    public static void PauseVoiceOver()
    {
        if(voiceOverAudioSource.isPlaying)
        {
            voiceOverAudioSource.Pause();
        }
    }

    public static void PauseAll()
    {
        PauseAllSoundEffects();
        PauseMusic();
        PauseVoiceOver();
    }

    public static void UnPauseSoundEffect(string name)
    {
        // This does not resume a pooled source: it loads the clip again by name and plays it
        // through SoundManager, just as PlaySoundEffect does.
        PlaySoundEffect(name);
    }

    public static void UnPauseAllSoundEffects()
    {
        // Play is called on every pooled source, whether or not it was paused.
        for(int i = 0; i < sfxAudioSources.Count; i++)
        {
            sfxAudioSources[i].Play();
        }
    }

    public static void UnPauseMusic()
    {
        musicAudioSource.Play();
    }

    public static void UnPauseVoiceOver()
    {
        voiceOverAudioSource.Play();
    }

    public static void UnPauseAll()
    {
        UnPauseAllSoundEffects();
        musicAudioSource.Play();
        voiceOverAudioSource.Play();
    }

    public static void StopSoundEffect(string name)
    {
        for(int i = 0; i < sfxAudioSources.Count; i++)
        {
            // Every pooled source whose clip matches is stopped, playing or not; the lookup throws
            // for an unregistered name.
            if(sfxAudioSources[i].clip == soundEffects[name])
            {
                sfxAudioSources[i].Stop();
            }
        }
    }

    public static void StopAllSoundEffects()
    {
        for(int i = 0; i < sfxAudioSources.Count; i++)
        {
            sfxAudioSources[i].Stop();
        }
    }

    public static void StopMusic()
    {
        musicAudioSource.Stop();
    }

    public static void StopVoiceOver()
    {
        voiceOverAudioSource.Stop();
    }

    public static void StopAll()
    {
        StopAllSoundEffects();
        StopMusic();
        StopVoiceOver();
    }

    public static void MuteSoundEffects()
    {
        for(int i = 0; i < sfxAudioSources.Count; i++)
        {
            sfxAudioSources[i].volume = 0;
        }
    }

    /// <summary>
    /// Unmuting sets volume to 1, not back to any earlier volume.
    /// </summary>
    public static void UnmuteSoundEffects()
    {
        for(int i = 0; i < sfxAudioSources.Count; i++)
        {
            sfxAudioSources[i].volume = 1;
        }
    }

    public static void MuteMusic()
    {
        musicAudioSource.volume = 0;
    }

    public static void UnmuteMusic()
    {
        musicAudioSource.volume = 1;
    }

    public static void MuteVoiceOver()
    {
        voiceOverAudioSource.volume = 0;
    }

    public static void UnmuteVoiceOver()
    {
        voiceOverAudioSource.volume = 1;
    }

    public static void MuteAll()
    {
        MuteSoundEffects();
        MuteMusic();
        MuteVoiceOver();
    }

    public static void UnmuteAll()
    {
        UnmuteSoundEffects();
        UnmuteMusic();
        UnmuteVoiceOver();
    }

    /// <summary>
    /// Returns the first pooled source that exists and is not playing, or null when the pool is
    /// empty or every source is busy.
    /// </summary>
    private static AudioSource FindFreeSFXAudioSource()
    {
        // go through all audiosources, find one that isn't playing and return it
        for(int i = 0; i < sfxAudioSources.Count; i++)
        {
            if(sfxAudioSources[i] != null)
            {
                if(sfxAudioSources[i].isPlaying == false)
                {
                    return sfxAudioSources[i];
                }
            }
        }

        return null;
    }

    private static AudioClip LoadAudioClip(string pathName)
    {
        // The as-cast gives null rather than throwing when the asset is missing or is not an
        // AudioClip.
        return Resources.Load(pathName) as AudioClip;
    }
}
