/*
 * Draws an image button with an icon on top, an optional disabled overlay over the icon, and a
 * tooltip while the button is hovered and not locked.
 */
using UnityEngine;

public class QuickIcon : ImageButton {
	public Texture2D iconImage;
    public Texture2D iconDisabled;
	public Rect iconRect;
	// For tooltip, if any
	public Texture2D tooltipHolder;
	public string tooltipText;
	public Rect tooltipRect;
	public Rect tooltipTextRect;
	public GUIStyle tooltipTextStyle;

    public bool disabled;

	// Use this for initialization
	void Start () {
	}
	
	public override void Draw(){
		base.Draw();
		Rect r = rect;
		Rect iconR = iconRect;
		iconR.x += r.x;
		iconR.y += r.y;
		GUI.DrawTexture(iconR, iconImage);
        if (disabled)
        {
            GUI.DrawTexture(iconR, iconDisabled);
        }
		// Only draw tool tip if the button is hovered
		if (OnHover && !isLocked) {

			// The text rect is relative to the tooltip, and the tooltip is relative to the button.
			// A button at (100, 50) with tooltip offset (10, -40) and text offset (5, 5) puts the
			// text at (115, 15).
			Rect tooltipR = tooltipRect;
			tooltipR.x += r.x;
			tooltipR.y += r.y;
			Rect textR = tooltipTextRect;
			textR.x += tooltipR.x;
			textR.y += tooltipR.y;

			GUI.DrawTexture(tooltipR, tooltipHolder);
			GUI.Label(textR, tooltipText, tooltipTextStyle);
		}
	}
}
