/*
 * Animates a CustomGUIComponent's rect from its current value to a target rect. TransformRect
 * captures the start rect and starts the base Animator, UpdateAnimation interpolates all four
 * fields by progress on each step, and EndAnimation snaps to the target.
 */
using UnityEngine;

[RequireComponent(typeof(CustomGUIComponent))]
public class ButtonRectAnimator : Animator
{
    private CustomGUIComponent button;

    private Rect fromRect;
    private Rect tempRect;
	private Rect toRect;
    
    public float distance = -20;

	public bool animating
	{
		get
		{
			return isAnimating;
		}
	}
	
    public void TransformRect(Rect toRect)
    {
        // Requests made while an animation runs are dropped, not queued.
        if (isAnimating) return;
        
        button = (CustomGUIComponent)this.gameObject.GetComponent(typeof(CustomGUIComponent));
        fromRect = button.rect;
		
        this.toRect = toRect;
		
        StartAnimation();
    }

    protected override void UpdateAnimation()
    {
        tempRect.x = Mathf.Lerp(fromRect.x, toRect.x, this.progress);
        tempRect.y = Mathf.Lerp(fromRect.y, toRect.y, this.progress);
        tempRect.width = Mathf.Lerp(fromRect.width, toRect.width, this.progress);
        tempRect.height = Mathf.Lerp(fromRect.height, toRect.height, this.progress);
        
        button.rect = tempRect;
    }

    protected override void EndAnimation()
    {
        // Snapping to the target removes any gap left by the last progress sample.
        this.button.rect = this.toRect;

        base.EndAnimation();
    }
}
