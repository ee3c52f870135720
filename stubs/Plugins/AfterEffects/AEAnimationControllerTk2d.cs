/*
 * Stand-in for the After Effects importer's AEAnimationControllerTk2d: plays its named clips one
 * at a time and keeps the current clip and a queue of clips to follow. A name not in clips gets a
 * placeholder clip on first use (an AEAnimationTk2d with no duration on this object). When the
 * current clip completes and was played to transition on its end, the next queued clip plays, or
 * else the default clip when returnToDefault is set. Only the members the game calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class AEAnimationControllerTk2d : MonoBehaviour
{
	public struct QueuedClip
	{
		public string name;
		public bool transitionOnEnd;
	}

	public List<AEClipTemplate> clips = new List<AEClipTemplate>();
	public string defaultClip;
	public bool playOnStart;
	public bool returnToDefault = true;
	public AEClipTemplate currentClip;
	[System.NonSerialized] public Queue<QueuedClip> _clipQueue = new Queue<QueuedClip>();

	bool transitionOnEnd;

	public AfterEffectAnimation currentAnim
	{
		get { return currentClip != null ? currentClip.anim : null; }
	}

	void Start()
	{
		if (playOnStart)
			PlayDefault(true);
	}

	public void PlayDefault(bool restart)
	{
		if (!string.IsNullOrEmpty(defaultClip))
			Play(defaultClip, restart, true, true);
	}

	// Plays the default clip from its start.
	public void Play()
	{
		PlayDefault(true);
	}

	// A clip already playing goes on unless restart is set; clearQueue drops the queued clips.
	public void Play(string name, bool restart = false, bool transitionOnEnd = true, bool clearQueue = false)
	{
		AEClipTemplate clip = GetClipByName(name);
		if (clearQueue)
			_clipQueue.Clear();
		this.transitionOnEnd = transitionOnEnd;
		if (clip == currentClip && clip.anim.IsPlaying && !restart)
			return;
		if (currentClip != null && currentClip != clip)
			currentClip.anim.Stop();
		currentClip = clip;
		clip.anim.Play();
	}

	// Stops the current clip and forgets the queue.
	public void Stop()
	{
		_clipQueue.Clear();
		if (currentAnim != null)
			currentAnim.Stop();
	}

	public void Pause()
	{
		if (currentAnim != null)
			currentAnim.Pause();
	}

	public void Resume()
	{
		if (currentAnim != null)
			currentAnim.Resume();
	}

	// Plays at once when nothing is playing, else after the clips already queued.
	public void AddToQueue(string name, bool restart = false, bool transitionOnEnd = true)
	{
		if (currentAnim == null || !currentAnim.IsPlaying)
		{
			Play(name, restart, transitionOnEnd, false);
			return;
		}
		QueuedClip queued = new QueuedClip();
		queued.name = name;
		queued.transitionOnEnd = transitionOnEnd;
		_clipQueue.Enqueue(queued);
	}

	public bool QueueContains(string name)
	{
		foreach (QueuedClip queued in _clipQueue)
		{
			if (queued.name == name)
				return true;
		}
		return false;
	}

	public bool IsClipPlaying(string name)
	{
		return currentClip != null && currentClip.name == name && currentClip.anim.IsPlaying;
	}

	public AEClipTemplate GetClipByName(string name)
	{
		foreach (AEClipTemplate clip in clips)
		{
			if (clip.name == name)
			{
				clip.anim.completed = ClipCompleted;
				return clip;
			}
		}
		AEClipTemplate placeholder = new AEClipTemplate();
		placeholder.name = name;
		placeholder.anim = gameObject.AddComponent<AEAnimationTk2d>();
		placeholder.anim.completed = ClipCompleted;
		clips.Add(placeholder);
		return placeholder;
	}

	void ClipCompleted(AfterEffectAnimation anim)
	{
		if (anim != currentAnim || !transitionOnEnd)
			return;
		if (_clipQueue.Count > 0)
		{
			QueuedClip next = _clipQueue.Dequeue();
			Play(next.name, true, next.transitionOnEnd, false);
		}
		else if (returnToDefault && !string.IsNullOrEmpty(defaultClip))
		{
			Play(defaultClip, true, true, false);
		}
	}
}
