/*
 * An immediate-mode text button drawn each GUI pass. Start copies any assigned textures into the
 * style's normal, active and hover states. When disabled, it draws a label in the same style. When
 * enabled, it plays a hover sound on entering hover, and on a click it plays the click sound and
 * creates a ButtonClickedMessage for itself.
 */
using UnityEngine;

public class TextButton : CustomGUIComponent {
	public Texture2D	normalImage;
	public Texture2D	activeImage;
	public Texture2D 	hoverImage;
	public GUIStyle		buttonStyle;
	public AudioClip 	mouseClickSound;
	public AudioClip 	mouseHoverSound;
	public string		text;
	
	/// <summary>
	/// Holds the hover state from the previous pass.
	/// </summary>
	bool _hovered;
	
	bool	canClick = true;
	bool 	_visible = true;
	#region Accessors
	public bool enable {
		get { return this.canClick; }
		set { this.canClick = value; }
	}

	public bool visible {
		get { return _visible; }
		set { _visible = value; }
	}
	#endregion
	
	#region MonoBehaviour methods
	void Start() {
		if ( normalImage ) this.buttonStyle.normal.background = normalImage;
		if ( activeImage ) this.buttonStyle.active.background = activeImage;
		if ( hoverImage ) this.buttonStyle.hover.background  = hoverImage;
	}
	#endregion
	
	public override void Draw() {
		if (! visible) return;

		Rect r = this.rect;
		
		if ( enable ) {
			if (OnHover) {
				// The hover sound plays only on the pass where hover starts, not on every frame
				// the pointer stays over the button.
				if (! _hovered && mouseHoverSound && audio.volume > 0) {
					audio.PlayOneShot(mouseHoverSound);
				}
				_hovered = true;
			} else {
				_hovered = false;
			}

			if (GUI.Button(r, text, buttonStyle)) {
				if (mouseClickSound && audio.volume > 0) {
					audio.PlayOneShot(mouseClickSound);
				}
				new ButtonClickedMessage(this);
			}
		} else
			GUI.Label(r, text, buttonStyle);
	}
}
