/*
 * Squashes the object on demand by widening x and shrinking y with Easing.Bounce offsets scaled by
 * scaleModifier. When the animation ends, the scale returns to its starting value.
 */
using UnityEngine;

public class BuildingSquashedAnimator : Animator
{
	public Vector3 scaleModifier;
	
	private Vector3 fromScale;
	
	public bool AnimateSquash()
	{
		// A squash started mid-animation first ends the current one, which restores the scale.
		// This keeps fromScale from being taken from an already squashed state.
		if (isAnimating) {
			EndAnimation();
		}
		
		fromScale = transform.localScale;
		StartAnimation();
		
		return true;
	}
	
	protected override void UpdateAnimation()
	{
		Vector3 scale = transform.localScale;
		scale.x = fromScale.x + Easing.Bounce(progress, scaleModifier.x);
		scale.y = fromScale.y - Easing.Bounce(progress, scaleModifier.y);

		transform.localScale = scale;
	}
	
	protected override void EndAnimation()
	{
		transform.localScale = fromScale;
		
		base.EndAnimation();
	}
}
