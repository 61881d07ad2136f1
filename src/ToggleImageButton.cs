/*
 * Toggle button built on ImageButton. A locked button shows the locked image and can play an error
 * sound on click. Otherwise it draws the hover or normal image when not using the button style,
 * plays a hover sound on entering hover and flips `clicked` through GUI.Toggle. A change of state
 * plays a sound and creates a ButtonClickedMessage. The text is drawn last inside the button's
 * rect.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class ToggleImageButton : ImageButton {
	
	#region MonoBehaviour methods
	void Start() {
		if (useButtonStyle) {
			if (normalImage) buttonStyle.normal.background = normalImage;
			// onNormal is the style state GUI.Toggle draws while the toggle is on, so activeImage
			// marks the toggled state.
			if (activeImage) buttonStyle.onNormal.background = activeImage;
		}
	}
	#endregion
	
	bool _toggled;
	
	public override void Draw() {
		if (! this._visible) return;

		Rect r = this.rect;
		if (isLocked) {
			// An empty-labeled button is drawn only to catch clicks for the error sound, and the
			// locked image is drawn over it.
			if (mouseErrorSound && GUI.Button(r, "", buttonStyle)) {
				if (audio.volume > 0 && audio.volume > 0)
					audio.PlayOneShot(mouseErrorSound);
			}
			GUI.DrawTexture(r, lockedImage);
			return;
		}
		
		if (! useButtonStyle) {
			if (OnHover) {
				if (hoverImage) {
					GUI.DrawTexture(r, hoverImage);
				}
				if (! _hovered && mouseHoverSound && audio.volume > 0 && audio.volume > 0) {
					audio.PlayOneShot(mouseHoverSound);
				}
				_hovered = true;
			} else {
				if (normalImage) {
					GUI.DrawTexture(r, normalImage);
				}
				_hovered = false;
			}
		}
		else {
			if (OnHover) {
				if (! _hovered && mouseHoverSound && audio.volume > 0 && audio.volume > 0) {
					audio.PlayOneShot(mouseHoverSound);
				}
				_hovered = true;
			} else {
				_hovered = false;
			}
		}
		
		_toggled = clicked;
		clicked = GUI.Toggle(r, clicked, "", buttonStyle);
		// XOR with the old value leaves _toggled true only when this pass changed the state: false
		// to true gives true, true to true gives false.
		_toggled ^= clicked;
		if (_toggled) {
			if (mouseDownSound && audio.volume > 0 && audio.volume > 0)
				audio.PlayOneShot(mouseDownSound);
			new ButtonClickedMessage(this);
		}
		
		if (! _clicked && _hovered && hoverImage) {			
			GUI.DrawTexture(r, hoverImage);
		}
		
		// Inside the group, textRect is measured from the top-left corner of the button's rect.
		GUI.BeginGroup(r);
			GUI.Label(this.textRect, text, textStyle);
		GUI.EndGroup();
		
	}
}
