/*
 * LerpAlpha starts the base Animator, which drives the sibling sprite's alpha from startAlpha
 * toward endAlpha by progress and ends exactly at endAlpha.
 */
using UnityEngine;

[RequireComponent(typeof(GUIStaticSpriteWithAlpha))]
public class GUIAlphaAnimator : Animator
{
    public float startAlpha;
    public float endAlpha;

    private GUIStaticSpriteWithAlpha myGUIObject;

	public void LerpAlpha()
    {
        // Fetched on each call, before StartAnimation, so UpdateAnimation has a target.
        myGUIObject = GetComponent<GUIStaticSpriteWithAlpha>();

        StartAnimation();
    }

    protected override void UpdateAnimation()
    {
        myGUIObject.alpha = Mathf.Lerp(startAlpha, endAlpha, this.progress);
    }

    protected override void EndAnimation()
    {
        myGUIObject.alpha = endAlpha;

        base.EndAnimation();
    }
}
