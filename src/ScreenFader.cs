using UnityEngine;
using System.Collections;

/// <summary>
/// Put on the main camera: FadeOut darkens the whole screen to black over duration seconds, keeps
/// it black until 1.5 seconds from the call, while its caller changes what is behind it, then
/// lifts it again over duration seconds.
/// </summary>
public class ScreenFader : MonoBehaviour
{
	public Texture2D black1x1;

	private float myAlpha;

	public IEnumerator FadeOut(float duration)
	{
		// Real frame time, not Timer's: LevelTransition fades while Timer.pause is set.
		for (myAlpha = 0f; myAlpha < 1f; myAlpha += Time.deltaTime / duration)
			yield return 0;
		myAlpha = 1f;
		yield return new WaitForSeconds(1.5f - duration);
		for (; myAlpha > 0f; myAlpha -= Time.deltaTime / duration)
			yield return 0;
	}

	void OnGUI()
	{
		if (myAlpha <= 0f)
			return;

		// Lower depth draws on top of other OnGUI calls.
		GUI.depth = -100;
		Color oldColor = GUI.color;
		GUI.color = new Color(oldColor.r, oldColor.g, oldColor.b, myAlpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), black1x1);
		GUI.color = oldColor;
	}
}
