/*
 * Stand-in for the community Messenger script: listeners registered by message name and called
 * in order by Broadcast with the message's arguments. Messages marked permanent survive Cleanup;
 * Clear forgets everything. A broadcast nobody listens to does nothing; a broadcast or a new
 * listener whose argument types differ from the message's listeners throws. The Callback
 * delegates are the game's, in Fan.cs. Only the members the game calls.
 */
using System;
using System.Collections.Generic;

public static class Messenger
{
	public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
	static readonly List<string> permanentMessages = new List<string>();

	public static void MarkAsPermanent(string eventType)
	{
		if (!permanentMessages.Contains(eventType))
			permanentMessages.Add(eventType);
	}

	// Removes every message that is not marked permanent.
	public static void Cleanup()
	{
		List<string> removed = new List<string>();
		foreach (string eventType in eventTable.Keys)
		{
			if (!permanentMessages.Contains(eventType))
				removed.Add(eventType);
		}
		foreach (string eventType in removed)
			eventTable.Remove(eventType);
	}

	// Removes every message and every permanent mark.
	public static void Clear()
	{
		eventTable.Clear();
		permanentMessages.Clear();
	}

	static void Add(string eventType, Delegate handler)
	{
		// Combine throws when the handler's type differs from the message's listeners.
		eventTable[eventType] = Delegate.Combine(Get(eventType), handler);
	}

	static Delegate Get(string eventType)
	{
		Delegate current;
		eventTable.TryGetValue(eventType, out current);
		return current;
	}

	public static void AddListener(string eventType, Callback handler)
	{
		Add(eventType, handler);
	}

	public static void AddListener<T>(string eventType, Callback<T> handler)
	{
		Add(eventType, handler);
	}

	public static void AddListener<T, U>(string eventType, Callback<T, U> handler)
	{
		Add(eventType, handler);
	}

	public static void AddListener<T, U, V>(string eventType, Callback<T, U, V> handler)
	{
		Add(eventType, handler);
	}

	public static void RemoveListener(string eventType, Callback handler)
	{
		Delegate rest = Delegate.Remove(Get(eventType), handler);
		if (rest == null)
			eventTable.Remove(eventType);
		else
			eventTable[eventType] = rest;
	}

	public static void Broadcast(string eventType)
	{
		Delegate d = Get(eventType);
		if (d != null)
			((Callback)d)();
	}

	public static void Broadcast<T>(string eventType, T arg1)
	{
		Delegate d = Get(eventType);
		if (d != null)
			((Callback<T>)d)(arg1);
	}

	public static void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
	{
		Delegate d = Get(eventType);
		if (d != null)
			((Callback<T, U, V>)d)(arg1, arg2, arg3);
	}
}
