using UnityEngine;

/// <summary>
/// Moves its object from where it is to a given position.
/// </summary>
public class PositionAnimator : Animator
{
	private Vector3 myFrom;
	private Vector3 myTo;

	public void StartFixedDurationAnimation(Vector3 to, float duration)
	{
		myFrom = transform.position;
		myTo = to;
		this.duration = duration;
		StartAnimation();
	}

	protected override void UpdateAnimation()
	{
		transform.position = Vector3.Lerp(myFrom, myTo, progress);
	}
}
