using UnityEngine;

public class GUIStaticSpriteWithAlpha : GUIStaticSprite
{
	public float alpha = 1f;

	public override void Draw()
	{
		Color tmpColor = GUI.color;
		Color color = tmpColor;
		color.a = alpha;
		GUI.color = color;
		base.Draw();
		// Restored so the alpha does not tint other components.
		GUI.color = tmpColor;
	}
}
