/*
 * Stand-in for the community Mathfx script: eased interpolations from start to end as value goes
 * from 0 to 1 (clamped). Hermite eases in and out, Sinerp eases out, Coserp eases in, and Berp
 * overshoots the end and settles back onto it like a spring.
 */
using UnityEngine;

public static class Mathfx
{
	public static float Hermite(float start, float end, float value)
	{
		float t = Mathf.Clamp01(value);
		return start + (end - start) * t * t * (3f - 2f * t);
	}

	public static float Sinerp(float start, float end, float value)
	{
		float t = Mathf.Clamp01(value);
		return start + (end - start) * Mathf.Sin(t * Mathf.PI * 0.5f);
	}

	public static float Coserp(float start, float end, float value)
	{
		float t = Mathf.Clamp01(value);
		return start + (end - start) * (1f - Mathf.Cos(t * Mathf.PI * 0.5f));
	}

	// A damped swing: 0 at 0, about 1.2 at 0.4, exactly 1 at 1.
	public static float Berp(float start, float end, float value)
	{
		float t = Mathf.Clamp01(value);
		if (t >= 1f)
			return end;
		float eased = 1f - Mathf.Cos(t * Mathf.PI * 2.5f) * Mathf.Exp(-4f * t);
		return start + (end - start) * eased;
	}
}
