using UnityEngine;

/// <summary>
/// Game time that stands still while pause is set.
/// </summary>
public static class Timer
{
	public static bool pause;

	public static float deltaTime
	{
		get { return pause ? 0f : Time.deltaTime; }
	}
}
