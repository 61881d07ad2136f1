using UnityEngine;

/// <summary>
/// Mutes or unmutes every audio source in the scene; the scripts play sounds only where
/// audio.volume is above 0.
/// </summary>
public static class AudioVolumeSetter
{
	public static void ToggleSound(bool on)
	{
		foreach (AudioSource source in Object.FindObjectsOfType(typeof(AudioSource)))
			source.volume = on ? PlayerPrefsManager.VolumeSfx : 0f;
	}
}
