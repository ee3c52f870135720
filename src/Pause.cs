/*
 * Keeps one static paused flag for the game and announces every change through OnPause with the
 * new state. TogglePause flips the flag when called without an argument and sets it otherwise, and
 * Start forces it off. ActionPause finds the Pause component on the object named Game and runs a
 * coroutine. The coroutine re-asserts the pause every frame, adds EnhancedTime.DeltaTime to
 * actionTimer, and unpauses once the total reaches waitTime.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Buttons and Methods responsible for toggling Fine and Action pause.  Action Pause acts like fine pause, except
/// it occurs for a specific amount of time instead of being continually pressed.
/// </summary>
public class Pause : MonoBehaviour
{
	private static bool paused;

	float actionTimer;
	public bool isActionPaused;
    public static event Action<bool> OnPause;

    void Start()
	{
		TogglePause(false);
	}

	public void PauseGame()
	{
		TogglePause();
	}

	public static bool isPaused {
		get {return paused;}
		set {paused = value;}
	}

	public static void TogglePause(bool? pausing = null)
	{
		if (pausing == null)
		{
			if(!paused)
			{
				paused = true;
			}
			else
			{
				paused = false;
			}
		}
		else if (pausing != null)
		{
			paused = (bool)(pausing);
		}

        if (OnPause != null) {
            OnPause(paused);
        }
	}

	public static void ActionPause(float waitTime)
	{
		Pause inst = GameObject.Find("Game").GetComponent<Pause>();
		inst.StartActionPause(waitTime);
	}

	public void StartActionPause(float waitTime)
	{
		actionTimer = 0;
		StartCoroutine(ActionPauseTimer(waitTime));
	}

	private IEnumerator ActionPauseTimer(float waitTime)
	{
		Debug.Log("Action Pause Start, Wait Time: " + waitTime + "   Action Timer: " + actionTimer);

        // With a waitTime of zero or less the loop never runs, and the game is simply unpaused.
        while (actionTimer < waitTime)
        {
            TogglePause(true);
            Debug.Log(paused);
            actionTimer += EnhancedTime.DeltaTime;
            yield return new WaitForEndOfFrame();
        }

        TogglePause(false);
        Debug.Log("Action Pause Over");
	}
}
