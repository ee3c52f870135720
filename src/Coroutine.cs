/*
 * A coroutine that also hands back a result. It runs the wrapped routine step by step and passes
 * every yielded value through to the engine, until the routine yields a value of type T: that
 * value becomes Value and the coroutine ends. A caller yields on coroutine to wait for it, then
 * reads Value, which stays default(T) when the routine ends without yielding one. Started with
 * MethodExtentions.StartCoroutine<T>.
 */
using UnityEngine;
using System.Collections;

public class Coroutine<T>
{
	public UnityEngine.Coroutine coroutine;

	private T value;

	public T Value
	{
		get { return value; }
	}

	public IEnumerator Run(IEnumerator routine)
	{
		while (routine.MoveNext())
		{
			object yielded = routine.Current;
			if (yielded is T)
			{
				value = (T)yielded;
				yield break;
			}
			yield return yielded;
		}
	}
}
