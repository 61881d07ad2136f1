// animation should be Unique !!!!! for each list of GUIs
// the example :
//   upon in game, first 3 stars animation begins at a time
//   that causes a error
// because the animation change the rect value of GUI
// Multiple animation should not be happening at a time

using UnityEngine;

[RequireComponent(typeof(CustomGUIComponent))]
public class ButtonAnimator : Animator
{
    private CustomGUIComponent button;

    private Rect fromRect;
    private Rect tempRect;

    public float distance = -20;
    
    private float fromX, toX;

    public void Resize(float toScale)
    {
    }
        
    // x coordinate only
    public void Slide()
    {
        if (isAnimating) return;
        
        button = (CustomGUIComponent)this.gameObject.GetComponent(typeof(CustomGUIComponent));
        fromRect = button.rect;
        
        fromX = fromRect.x;
        // With x 100 and the default distance, the button slides to 80.
        toX = fromX + distance;

        tempRect = fromRect;

        StartAnimation();
    }

    protected override void UpdateAnimation()
    {
        float newX = Mathf.Lerp(fromX, toX, this.progress);
        
        tempRect.x = newX;

        button.rect = tempRect;
    }

    protected override void EndAnimation()
    {
        // Restoring the start rect makes the slide a temporary nudge rather than a move.
        this.button.rect = fromRect;

        base.EndAnimation();
    }
}
