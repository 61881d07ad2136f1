/*
 * A GUI text box that sizes itself to its text at a fixed width and places itself above a world
 * object's collider. Show plays an optional sound, sets full alpha, waits, then starts FadeOut.
 * FadeOut lowers alpha each frame and can remove the object. The myFading flag is shared between
 * Show and FadeOut so a new Show can stop a running fade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpeechBubble : CustomGUIComponent {
	public GUIStyle			style;
	public string			text;
	public GameObject		source;
	public float			fixedWidth = 400;
	public bool				autoRemove;
	public float			fadeDuration = 0.5f;
	public AudioClip 		popupSound;
	
	Color					myColor;
	bool					myFading;
	
	#region Accessors
	public float alpha {
		get { return myColor.a; }
		set { myColor.a = value; }
	}
	#endregion
	
	#region MonoBehaviour methods
	void Awake() {
		myColor = GUI.color;
	}
	
	void Start() {
		audio.volume = PlayerPrefsManager.VolumeSfx;
	}
	#endregion
	
	/// <summary>
	/// Clearing myFading and yielding one frame lets a running FadeOut see the flag and leave its
	/// loop.
	/// </summary>
	public IEnumerator Show(float duration) {
		if (myFading) {
			myFading = false;
			yield return 0;
		}

		if (popupSound && audio.volume > 0 && audio.volume > 0)
			audio.PlayOneShot(popupSound);
		
		alpha = 1;
		yield return new WaitForSeconds(duration);
		// FadeOut is started by name through SendMessage with fadeDuration as its argument.
		SendMessage("FadeOut", fadeDuration);
	}
	
	public SpeechBubble Hide() {
		alpha = 0;
		return this;
	}
	
	public void Refresh() {
		Pack();
		PointTo(source);
	}
	
	public void Pack() {
		float height = style.CalcHeight(new GUIContent(text), fixedWidth);
		_rect.width	 = fixedWidth;
		// The height never drops below the style's vertical border total, so the frame fits: with
		// border.vertical 30 and a text height of 18, the height is 30.
		_rect.height = (height > style.border.vertical) ? height : style.border.vertical;
	}
	
	public void PointTo(GameObject source) {
		if (source == null) return;
		if (source.collider == null) return;
		// bounds.max is the corner of the collider's bounds with the largest x, y and z, so the
		// bubble is aimed at that corner.
		PointTo(source.collider.bounds.max);
	}
	
	// takes a world position but arranges the bubble relative to the on-screen position
	public void PointTo(Vector3 position) {
		float scaleFactor = GUIX.ScaleFactor;
		Vector2 screenPosition = Camera.main.WorldToScreenPoint(position);
		screenPosition /= scaleFactor;
		screenPosition.x = screenPosition.x - GUIManager.Instance.screenStartX;
		// Screen coordinates start at the bottom while GUI coordinates start at the top, so y is
		// flipped against the default screen height after scaling.
		screenPosition.y = GUIX.DefaultScreenHeight - screenPosition.y;
		PointTo(screenPosition);
	}
	
	public void PointTo(Vector2 position) {
		// The bubble's bottom edge sits on the point and its left edge sits 20 units plus the left
		// border to the left: point (300, 200) with border.left 10 and height 80 gives (270, 120).
		float x = position.x - style.border.left - 20;
		float y = position.y - rect.height;
		SetPosition(x, y);
	}
	
	public override void Draw() {
		// GUI.color is saved and restored so this bubble's alpha does not tint GUI drawn after it.
		Color tmpColor = GUI.color;
		GUI.color = myColor;
		GUI.Box(rect, text, style);
		GUI.color = tmpColor;
	}
	
	public IEnumerator FadeOut(float duration) {
		myFading = true;
		
		float step = 1;
		// The step is alpha lost per second, so a fade from 1 reaches 0 in `duration` seconds; 0.5
		// gives 2 per second, and a duration of 0 or less falls back to 1 per second.
		if (duration > 0)
			step = 1 / duration;
		
		while (alpha > 0 && myFading) {
			alpha -= step * Timer.deltaTime;
			yield return 0;
		}
		
		alpha = 0;
		myFading = false;
		
		if (autoRemove)
			Destroy(gameObject);
	}
	
}
