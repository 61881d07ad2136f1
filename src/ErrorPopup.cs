using UnityEngine;

/// <summary>
/// A message with an OK button.
/// </summary>
public class ErrorPopup : Popup
{
	public ImageButton buttonOk;

	protected override void DrawButtons()
	{
		buttonOk.Draw();
	}
}
