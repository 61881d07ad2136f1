using UnityEngine;

/// <summary>
/// A question with Yes and No buttons.
/// </summary>
public class ChoicePopup : Popup
{
	public ImageButton buttonYes;
	public ImageButton buttonNo;

	protected override void DrawButtons()
	{
		buttonYes.Draw();
		buttonNo.Draw();
	}
}
