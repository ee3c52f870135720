/*
 * Stand-in for NGUI's EventDelegate: a callback kept in a list (a button's onClick, a tween's
 * onFinished, an input's onSubmit); Execute runs every callback in a list. Only the members the
 * game calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();
	public delegate void ObjectCallback(GameObject go);

	Callback mCallback;
	// The method as it was added, so adding it again finds it.
	System.Delegate mMethod;

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, callback);
	}

	// A click handler added here runs with a null object, as if its optional sender were left out.
	public static EventDelegate Add(List<EventDelegate> list, ObjectCallback callback)
	{
		return Add(list, callback, delegate { callback(null); });
	}

	static EventDelegate Add(List<EventDelegate> list, System.Delegate method, Callback call)
	{
		foreach (EventDelegate del in list)
		{
			if (del.mMethod == method)
			{
				return del;
			}
		}
		EventDelegate added = new EventDelegate();
		added.mCallback = call;
		added.mMethod = method;
		list.Add(added);
		return added;
	}

	// Runs a copy of the list, so a callback may add to or clear the list it is run from.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		foreach (EventDelegate del in new List<EventDelegate>(list))
		{
			del.mCallback();
		}
	}
}
