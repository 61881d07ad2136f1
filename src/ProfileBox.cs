using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The box listing the save slots: MainMenu slides it in and out through its mover and fills
/// profileButtons with one name button per slot.
/// </summary>
[RequireComponent(typeof(GUIStuffMover))]
public class ProfileBox : CustomGUIComponent
{
	public Texture2D backgroundImage;
	public ImageButton buttonLoad;
	public ImageButton buttonDelete;
	public ImageButton buttonCancel;
	public List<ImageButton> profileButtons = new List<ImageButton>();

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

	public override void Draw()
	{
		GUI.DrawTexture(rect, backgroundImage);
		// The buttons' rects are relative to the box, so they slide with it.
		GUI.BeginGroup(rect);
		buttonLoad.Draw();
		buttonDelete.Draw();
		buttonCancel.Draw();
		foreach (ImageButton button in profileButtons)
			button.Draw();
		GUI.EndGroup();
	}
}
