/*
 * Plays named AudioSources on request. Awake stores the component in the static instance, so the
 * last one to wake is the one callers reach.
 */
using UnityEngine;

public class PPSoundManager : MonoBehaviour 
{
	#region Static Properties
    public static PPSoundManager instance;
    
	#endregion Static Properties
	#region Fields
    public NamedSound[] sounds;

	#endregion Fields
	#region Unity Callbacks

    void Awake()
    {
        instance = this;
    }
	void Start () 
	{
	
	}
	
	
	void Update () 
	{
	
	}

	#endregion Unity Callbacks

    /// <summary>
    /// Plays every entry whose name matches, so duplicate names all play; an unknown name plays
    /// nothing.
    /// </summary>
    public void PlaySound(string soundName)
    {
        foreach (NamedSound sound in sounds)
        {
            if (sound.name == soundName)
            {
                sound.soundObject.Play();
            }
        }
    }

    [System.Serializable]
    public class NamedSound
    {
        public string name;
        public AudioSource soundObject;
    }
}
