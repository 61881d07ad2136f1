/*
 * FooUp lifts the object by distance with a Berp ease and plays a random fly sound. FooDown then
 * drops it linearly onto whatever lies below. Each one sets the start and end points before
 * starting the base animation. UpdateAnimation changes only y. EndAnimation snaps to the end point
 * and plays the landing sound only after FooDown.
 */
using UnityEngine;

public class BuildingFlyAnimator : Animator
{
	public float distance;
	
	public AudioClip[] sfxBuildingFly = new AudioClip[5];
	public AudioClip sfxBuildingLand;
	
	public enum EasingMode {
		Linear, Sinerp, Coserp, Berp,
	}
	public EasingMode easingMode;
	
	private Vector3 startPos;
	private Vector3 endPos;
	
	private bool myLanding;
		
	void FooUp()
	{
		easingMode = EasingMode.Berp;
		startPos = transform.position;
		endPos = startPos + Vector3.up * distance;
		StartAnimation();
		
		// The index runs from 0 to 4, so the clip array needs at least five entries.
		int index = Random.Range(0, 5);
		if (audio.volume > 0f) {
			audio.PlayOneShot(sfxBuildingFly[index]);
		}
	}
	
	void FooDown()
	{	
		easingMode = EasingMode.Linear;
		
		startPos = transform.position;
		RaycastHit hitInfo;
		// If the downward ray hits nothing, hitInfo.distance stays 0 and the object does not move.
		Physics.Raycast(transform.position, -Vector3.up, out hitInfo);
		// This local value shadows the distance field used by FooUp.
		float distance = hitInfo.distance;
		
		endPos = startPos - Vector3.up * distance;
		myLanding = true;
		StartAnimation();
	}
	
	protected override void UpdateAnimation()
	{
		float y = 0f;
		if (easingMode == EasingMode.Linear) {
			y = Mathf.Lerp(startPos.y, endPos.y, progress);
		} else if (easingMode == EasingMode.Berp) {
			y = Easing.Berp(startPos.y, endPos.y, progress);
		}
		
		Vector3 pos = transform.position;
		pos.y = y;
		transform.position = pos;
	}
	
	protected override void EndAnimation()
	{
		transform.position = endPos;
		
		if (myLanding) {
			if (audio.volume > 0f) {
				audio.PlayOneShot(sfxBuildingLand);
			}
			myLanding = false;
		}
		
		base.EndAnimation();
	}
}
