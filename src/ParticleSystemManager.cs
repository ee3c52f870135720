/*
 * Plays named particle effects for the object that owns it; each owner creates its own instance
 * with ScriptableObject.CreateInstance. RegisterEffect loads the effect's prefab from
 * Prefabs/FX/<type>/<name>. Play makes a fresh copy named after the effect at a position, or at a
 * transform, and starts its particle systems; the copy stands on its own in the scene, so a death
 * effect outlives the enemy that played it, except for an effect set looping, which follows the
 * transform it was played on. SetLooping switches looping for later plays and for copies already
 * playing, PauseEmission stops the copies from emitting new particles, and DestroyAllOfName
 * removes every copy of an effect in the scene, whichever manager played it. Copies whose
 * particles have died are cleared when the next effect plays.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleSystemManager : ScriptableObject
{
	public enum ParticleTypes
	{
		PlayerCharacters,
		NPCs,
		Items,
		Misc,
	}

	private Dictionary<string, GameObject> effects = new Dictionary<string, GameObject>();
	private Dictionary<string, bool> looping = new Dictionary<string, bool>();
	private List<GameObject> playing = new List<GameObject>();

	public void RegisterEffect(string name, ParticleTypes type)
	{
		effects[name] = Resources.Load("Prefabs/FX/" + type + "/" + name) as GameObject;
	}

	public void Play(string name, Vector3 position, Quaternion rotation)
	{
		Spawn(name, position, rotation, null);
	}

	public void Play(string name, Transform target)
	{
		Spawn(name, target.position, target.rotation, IsLooping(name) ? target : null);
	}

	public void SetLooping(string name, bool loop)
	{
		looping[name] = loop;
		foreach (GameObject copy in CopiesOf(name))
		{
			foreach (ParticleSystem system in copy.GetComponentsInChildren<ParticleSystem>(true))
			{
				system.loop = loop;
			}
		}
	}

	public void PauseEmission(string name)
	{
		foreach (GameObject copy in CopiesOf(name))
		{
			foreach (ParticleSystem system in copy.GetComponentsInChildren<ParticleSystem>(true))
			{
				system.enableEmission = false;
			}
		}
	}

	public void DestroyAllOfName(string name)
	{
		foreach (GameObject obj in Object.FindObjectsOfType<GameObject>())
		{
			if (obj.name == name)
			{
				Object.Destroy(obj);
			}
		}
	}

	private bool IsLooping(string name)
	{
		return looping.ContainsKey(name) && looping[name];
	}

	private void Spawn(string name, Vector3 position, Quaternion rotation, Transform parent)
	{
		ClearFinished();
		GameObject copy = Object.Instantiate(effects[name], position, rotation) as GameObject;
		copy.name = name;
		copy.transform.parent = parent;
		foreach (ParticleSystem system in copy.GetComponentsInChildren<ParticleSystem>(true))
		{
			if (looping.ContainsKey(name))
			{
				system.loop = looping[name];
			}
			system.Play();
		}
		playing.Add(copy);
	}

	private List<GameObject> CopiesOf(string name)
	{
		playing.RemoveAll(copy => copy == null);
		return playing.FindAll(copy => copy.name == name);
	}

	/// <summary>
	/// Destroys the copies that are not looping and whose particle systems are all dead.
	/// </summary>
	private void ClearFinished()
	{
		playing.RemoveAll(copy => copy == null);
		for (int i = playing.Count - 1; i >= 0; i--)
		{
			if (IsLooping(playing[i].name))
			{
				continue;
			}
			bool alive = false;
			foreach (ParticleSystem system in playing[i].GetComponentsInChildren<ParticleSystem>(true))
			{
				alive |= system.IsAlive();
			}
			if (!alive)
			{
				Object.Destroy(playing[i]);
				playing.RemoveAt(i);
			}
		}
	}
}
