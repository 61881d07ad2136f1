using UnityEngine;

/// <summary>
/// A box with a text and buttons, moved by its GUIStuffMover. Show slides it from above the screen
/// to the centre; Hide slides it off below.
/// </summary>
[RequireComponent(typeof(GUIStuffMover))]
public abstract class Popup : CustomGUIComponent
{
	public Texture2D backgroundImage;
	public Rect textRect;
	public GUIStyle textStyle;

	private string myText = "";
	private GUIStuffMover myMover;

	void Awake()
	{
		myMover = (GUIStuffMover)GetComponent(typeof(GUIStuffMover));
	}

	public bool IsAnimating()
	{
		return myMover.isAnimating;
	}

	public float AnimateDuration()
	{
		return myMover.duration;
	}

	public void SetText(string text)
	{
		myText = text;
	}

	public void Show()
	{
		Rect centre = GUIManager.GetCenterRectForDimension(rect.width, rect.height);
		SetPosition(centre.x, -rect.height);
		myMover.Move(new Vector2(centre.x, centre.y));
	}

	public void Hide()
	{
		myMover.Move(new Vector2(rect.x, GUIX.DefaultScreenHeight));
	}

	public override void Draw()
	{
		GUI.DrawTexture(rect, backgroundImage);
		// The text and buttons' rects are relative to the popup.
		GUI.BeginGroup(rect);
		GUI.Label(textRect, myText, textStyle);
		DrawButtons();
		GUI.EndGroup();
	}

	protected abstract void DrawButtons();
}
