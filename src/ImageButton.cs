using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class ImageButton : CustomGUIComponent {
	public Texture2D	normalImage;
	public Texture2D	activeImage;
	public Texture2D	hoverImage;
	public Texture2D	lockedImage;
	public GUIStyle		buttonStyle;
	public bool			useButtonStyle;
	public GUIStyle		textStyle;
	public Rect			textRect;
	public string		text;
	public bool			isLocked;
	public AudioClip	mouseHoverSound;
	public AudioClip	mouseDownSound;
	public AudioClip	mouseErrorSound;
	
	protected bool	_visible = true;
	protected bool	_clicked;
	protected bool	_hovered;
	
	#region Accessors
	public bool visible {
		get { return _visible; }
		set { _visible = value; }
	}
	
	/// <summary>
	/// A clicked button stays selected: it shows activeImage until cleared.
	/// </summary>
	public bool clicked {
		get { return _clicked; }
		set { _clicked = value; }
	}
	#endregion
	
	public override void Draw() {
		if (! this._visible) return;

		Rect r = this.rect;
		if (isLocked) {
			// The invisible button only catches clicks for the error sound, and the locked image
			// is drawn over it.
			if (mouseErrorSound && GUI.Button(r, "", buttonStyle)) {
				if (audio.volume > 0)
					audio.PlayOneShot(mouseErrorSound);
			}
			GUI.DrawTexture(r, lockedImage);
		}
		else {
			// _hovered makes the hover sound play once, on entering, not every frame.
			if (OnHover) {
				if (! _hovered && mouseHoverSound && audio.volume > 0) {
					audio.PlayOneShot(mouseHoverSound);
				}
				_hovered = true;
			} else {
				_hovered = false;
			}
			
			if (! useButtonStyle) {
				Texture2D image = _clicked ? activeImage : (_hovered ? hoverImage : normalImage);
				if (image) {
					GUI.DrawTexture(r, image);
				}
			}
			
			if (GUI.Button(r, "", buttonStyle)) {
				if (mouseDownSound && audio.volume > 0)
					audio.PlayOneShot(mouseDownSound);
				new ButtonClickedMessage(this);
			}
		}
		
		// textRect is relative to the button, because the group offsets it by r. A locked button
		// keeps its text (MainMenu labels empty profile slots that way).
		GUI.BeginGroup(r);
			GUI.Label(this.textRect, text, textStyle);
		GUI.EndGroup();
	}
}
