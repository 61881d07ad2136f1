/*
 * Label whose rect size follows its text when autoSize is set, both at Start and on each
 * assignment to `text`.
 */
using UnityEngine;

public class TextLabel : CustomGUIComponent {
	/// <summary>
	/// Writing this field directly skips the resize done by the `text` setter.
	/// </summary>
	public string		_text;
	public GUIStyle		textStyle;
	public bool			autoSize = true;
	
	#region Accessors
	public string text {
		get { return _text; }
		set {
			_text = value;
			
			if (autoSize)
				ReCalcSize();
		}
	}
	#endregion
	
	#region MonoBehaviour methods
	void Start() {
		if (autoSize)
			this.ReCalcSize();
	}
	#endregion
	
	void ReCalcSize() {
		Vector2 v = textStyle.CalcSize(new GUIContent(this.text));
		SetSize(v.x, v.y);
	}
	
	public override void Draw() {
		// Nothing is drawn while the GameObject is inactive.
		if (! this.gameObject.active)
			return;
		
		Rect r = this.rect;
		GUI.Label(r, _text, textStyle);
	}
}
