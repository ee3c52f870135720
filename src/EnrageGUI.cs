/*
 * The HUD rage meter of the fire character. FlamePrincessActor drives it: UpdateEnrageGUI every
 * frame fills the bar to the charge (0 to 1) and shows the damage multiplier; ShowEnrageGUI fades
 * the meter in, and StartWaitingToHideGUI fades it out after hideDelay seconds unless the actor
 * clears waitingToHideGUI first. In manual rage mode ShowEnrageButton shows the rage button; a
 * press on it, or StartEnrage in automatic mode, hides the button and tints the bar with
 * enragedColor until StopEnrage.
 */
using UnityEngine;
using System.Collections;

public class EnrageGUI : MonoBehaviour
{
	public tk2dUIItem enragedButton;
	public tk2dSprite barFill;
	public tk2dTextMesh multiplierText;
	public Color enragedColor = new Color(1f, 0.45f, 0.1f, 1f);

	public float amountOfTimeForFadeInWhenIncreasingEnrage = 0.25f;
	public float amountOfTimeForFadeOut = 0.5f;
	public float hideDelay = 2f;

	[HideInInspector]
	public bool showingGUI;
	[HideInInspector]
	public bool waitingToHideGUI;

	Color normalColor;
	float alpha;

	void Awake()
	{
		normalColor = barFill.color;
		enragedButton.OnDown += StartEnrage;
		enragedButton.gameObject.SetActive(false);
		SetAlpha(0f);
	}

	/// <summary>
	/// The bar's x scale is the charge, so 0.5 shows a half-full bar; the text reads like "x3".
	/// </summary>
	public void UpdateEnrageGUI(float enrage, float multiplier)
	{
		barFill.scale = new Vector3(enrage, barFill.scale.y, barFill.scale.z);
		multiplierText.text = "x" + multiplier;
		multiplierText.Commit();
	}

	public void ShowEnrageGUI(float fadeTime)
	{
		showingGUI = true;
		waitingToHideGUI = false;
		StopCoroutine("HideAfterDelay");
		StopCoroutine("FadeTo");
		StartCoroutine("FadeTo", new float[] { 1f, fadeTime });
	}

	public void StartWaitingToHideGUI()
	{
		waitingToHideGUI = true;
		StopCoroutine("HideAfterDelay");
		StartCoroutine("HideAfterDelay");
	}

	public void ShowEnrageButton()
	{
		enragedButton.gameObject.SetActive(true);
	}

	public void StartEnrage()
	{
		enragedButton.gameObject.SetActive(false);
		barFill.color = new Color(enragedColor.r, enragedColor.g, enragedColor.b, alpha);
	}

	public void StopEnrage()
	{
		enragedButton.gameObject.SetActive(false);
		barFill.color = new Color(normalColor.r, normalColor.g, normalColor.b, alpha);
	}

	/// <summary>
	/// Hides only if nothing cleared waitingToHideGUI during the wait.
	/// </summary>
	IEnumerator HideAfterDelay()
	{
		yield return new WaitForSeconds(hideDelay);
		if (waitingToHideGUI)
		{
			waitingToHideGUI = false;
			showingGUI = false;
			StopCoroutine("FadeTo");
			StartCoroutine("FadeTo", new float[] { 0f, amountOfTimeForFadeOut });
		}
	}

	/// <summary>
	/// Takes { target alpha, seconds } and eases the alpha there linearly.
	/// </summary>
	IEnumerator FadeTo(float[] targetAndTime)
	{
		float start = alpha;
		float time = 0f;
		while (time < targetAndTime[1])
		{
			time += EnhancedTime.DeltaTimeScaled;
			SetAlpha(Mathf.Lerp(start, targetAndTime[0], time / targetAndTime[1]));
			yield return null;
		}
		SetAlpha(targetAndTime[0]);
	}

	void SetAlpha(float a)
	{
		alpha = a;
		Color c = barFill.color;
		barFill.color = new Color(c.r, c.g, c.b, a);
		Color t = multiplierText.color;
		multiplierText.color = new Color(t.r, t.g, t.b, a);
	}
}
