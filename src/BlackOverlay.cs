/*
 * The dark layer behind the hot-swap wheel. It answers the "BlackOverlayFadeIn" and
 * "BlackOverlayFadeOut" messages by easing its sprite's alpha to maxAlpha or to 0 over fadeTime
 * seconds of real time (the game is paused while the wheel is open). FadeOutImmediate clears it at
 * once.
 */
using UnityEngine;
using System.Collections;

public class BlackOverlay : MonoBehaviour
{
	public float maxAlpha = 0.6f;
	public float fadeTime = 0.25f;

	tk2dSprite sprite;

	void Awake()
	{
		sprite = GetComponent<tk2dSprite>();
		Messenger.AddListener("BlackOverlayFadeIn", FadeIn);
		Messenger.AddListener("BlackOverlayFadeOut", FadeOut);
		SetAlpha(0f);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("BlackOverlayFadeIn", FadeIn);
		Messenger.RemoveListener("BlackOverlayFadeOut", FadeOut);
	}

	void FadeIn()
	{
		StopCoroutine("FadeTo");
		StartCoroutine("FadeTo", maxAlpha);
	}

	void FadeOut()
	{
		StopCoroutine("FadeTo");
		StartCoroutine("FadeTo", 0f);
	}

	public void FadeOutImmediate()
	{
		StopCoroutine("FadeTo");
		SetAlpha(0f);
	}

	IEnumerator FadeTo(float target)
	{
		float start = sprite.color.a;
		float time = 0f;
		while (time < fadeTime)
		{
			time += Time.unscaledDeltaTime;
			SetAlpha(Mathf.Lerp(start, target, time / fadeTime));
			yield return null;
		}
		SetAlpha(target);
	}

	void SetAlpha(float alpha)
	{
		Color c = sprite.color;
		sprite.color = new Color(c.r, c.g, c.b, alpha);
	}
}
