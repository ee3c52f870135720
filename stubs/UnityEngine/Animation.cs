/*
 * Stand-in for Unity's Animator and Animation: nothing is animated. The Animator keeps its
 * parameters and the state last started with Play; the state's normalized time runs with game time
 * as if each state were one second long, and the state stays current (there is no controller to
 * move it on). Animation has no clips: Play starts nothing and answers false, as Unity does for a
 * clip it does not have. Only the members the game calls.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string name;
		internal float time;

		public int nameHash
		{
			get { return name == null ? 0 : Animator.StringToHash(name); }
		}

		public float normalizedTime
		{
			get { return time; }
		}

		public bool IsName(string stateName)
		{
			return name != null && (stateName == name || "Base Layer." + stateName == name);
		}
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;

		string state;
		float stateStart;
		Dictionary<string, object> parameters = new Dictionary<string, object>();

		public static int StringToHash(string name)
		{
			int hash = 17;
			foreach (char c in name)
				hash = hash * 31 + c;
			return hash;
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			state = stateName.Contains(".") ? stateName : "Base Layer." + stateName;
			stateStart = Time.time - (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
		}

		public void StopPlayback()
		{
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { name = state, time = state == null ? 0f : Time.time - stateStart };
		}

		public void SetTrigger(string name)
		{
			parameters[name] = true;
		}

		public void SetBool(string name, bool value)
		{
			parameters[name] = value;
		}

		public void SetFloat(string name, float value)
		{
			parameters[name] = value;
		}
	}

	public class Animation : Behaviour
	{
		public bool Play(string animation)
		{
			return false;
		}
	}
}
