/*
 * Draws its texture stretched to fill the whole rect.
 */
using UnityEngine;

public class GUIStaticSprite : CustomGUIComponent
{
	public Texture2D texture;

	public override void Draw()
	{
		GUI.DrawTexture(rect, texture);
	}
}
