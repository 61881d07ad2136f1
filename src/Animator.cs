using UnityEngine;

/// <summary>
/// Runs progress from 0 to 1 over duration seconds of game time, calling UpdateAnimation each
/// frame, then EndAnimation, which sends OnAnimationEnd to the object.
/// </summary>
public class Animator : MonoBehaviour
{
	public float duration = 1f;
	public bool isAnimating;

	protected float progress;

	protected void StartAnimation()
	{
		progress = 0f;
		isAnimating = true;
	}

	protected virtual void UpdateAnimation()
	{
	}

	protected virtual void EndAnimation()
	{
		isAnimating = false;
		SendMessage("OnAnimationEnd", SendMessageOptions.DontRequireReceiver);
	}

	void Update()
	{
		if (!isAnimating) return;

		progress = Mathf.Min(progress + Timer.deltaTime / duration, 1f);
		UpdateAnimation();

		if (progress >= 1f)
			EndAnimation();
	}
}
