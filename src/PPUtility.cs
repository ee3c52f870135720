/*
 * Small helper object for menus: tweenWait waits the given number of seconds and then runs the
 * action, so a button's work can follow the tween that the press starts. It runs as a coroutine
 * on the caller.
 */
using UnityEngine;
using System;
using System.Collections;

public class PPUtility
{
	public IEnumerator tweenWait(GameObject sender, Action action, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		action();
	}
}
