/*
 * A scene object that runs coroutines for code that cannot host them itself, such as
 * ScriptableObjects. StartCoroutine and StopCoroutine are the MonoBehaviour ones;
 * CreateCoroutineNoStopping starts a routine that the caller does not keep a handle to, so it runs
 * to its end.
 */
using UnityEngine;
using System.Collections;

public class CoroutineManager : MonoBehaviour
{
	public void CreateCoroutineNoStopping(IEnumerator routine)
	{
		StartCoroutine(routine);
	}
}
