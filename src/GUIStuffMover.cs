using UnityEngine;

/// <summary>
/// Slides the GUI component on its object from its rect position to the one given to Move.
/// </summary>
public class GUIStuffMover : Animator
{
	private CustomGUIComponent myComponent;
	private Vector2 myFrom;
	private Vector2 myTo;

	public void Move(Vector2 to)
	{
		myComponent = GetComponent<CustomGUIComponent>();
		myFrom = new Vector2(myComponent.rect.x, myComponent.rect.y);
		myTo = to;
		StartAnimation();
	}

	protected override void UpdateAnimation()
	{
		Vector2 position = Vector2.Lerp(myFrom, myTo, progress);
		myComponent.SetPosition(position.x, position.y);
	}
}
