/*
 * An image button drawn in a screen-sized GUIX group. It stays half transparent unless hovered,
 * plays sounds on hover entry and on click, and publishes a ButtonClickedMessage when pressed.
 * PauseScreen shows or hides it by toggling enabled, which stops OnGUI.
 */
using UnityEngine;

public class PauseScreenButton : MonoBehaviour
{
	public Texture2D buttonImage;
	public Rect buttonRect;
	public string labelText;
	public Rect labelRect;
	public GUIStyle labelStyle;
	public float angle;
	public AudioClip sfxMouseOver;
	public AudioClip sfxMouseDown;
	
	bool myButtonHovered;
	
	protected bool OnHover
	{
		// Read inside the group, where the mouse position is group-relative, so buttonRect is in
		// group coordinates.
		get { return buttonRect.Contains(Event.current.mousePosition); }
	}
	void Start ()
	{

	}
	
	void OnGUI() 
	{
		GUIX.Init();
		float startOffsetX = GUIX.ScreenStartX;
		float scaleFactor = GUIX.ScaleFactor;
		Rect screenRect = new Rect(startOffsetX, 0, GUIX.DefaultScreenWidth, GUIX.DefaultScreenHeight);
		
		GUI.depth = -11;
		GUI.BeginGroup(screenRect);
		
		Color newColor = GUI.color;
		if (OnHover) {
			newColor.a = 1.0f;
			// The flag makes the hover sound play once per entry rather than on every GUI event.
			if (!myButtonHovered) {
				if (sfxMouseOver && audio.volume > 0 && audio.volume>0)
					audio.PlayOneShot(sfxMouseOver);
				myButtonHovered = true;
			}
		} else {
			newColor.a = 0.5f;
			myButtonHovered = false;
		}
		GUI.color = newColor;
		
		GUI.DrawTexture(buttonRect, buttonImage);
		
		if (GUI.Button(buttonRect, "", "")) {
			if (sfxMouseDown && audio.volume > 0 && audio.volume>0)
				audio.PlayOneShot(sfxMouseDown);
			new ButtonClickedMessage(this);
		}

		GUI.EndGroup();

		Rect rect = labelRect;
		rect.x += startOffsetX;
		// The label rect gets the screen offset, and the rotation pivot is that corner multiplied
		// by ScaleFactor.
		Vector2 pivot = new Vector2(rect.x, rect.y) * scaleFactor;
		GUIUtility.RotateAroundPivot(angle, pivot);
		GUI.Label(rect, labelText, labelStyle);
	}
}
