using UnityEngine;

public static class Easing
{
	/// <summary>
	/// Eases from start to end, overshooting end and settling back on it by value 1.
	/// </summary>
	public static float Berp(float start, float end, float value)
	{
		float rest = 1f - value;
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(rest, 2.2f) + value) * (1f + 1.2f * rest);
		// Not Mathf.Lerp, which clamps and would cut the overshoot.
		return start + (end - start) * value;
	}

	/// <summary>
	/// Three bounces of shrinking height: 0 at progress 0 and 1, never above amount.
	/// </summary>
	public static float Bounce(float progress, float amount)
	{
		return Mathf.Abs(Mathf.Sin(progress * Mathf.PI * 3f)) * (1f - progress) * amount;
	}
}
