/*
 * Flies this object toward the object tagged "BoosterCtr" after a short delay, using the required
 * PositionAnimator, and destroys it once the animation-end callback arrives.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (PositionAnimator))]
public class BlockTrail : MonoBehaviour {
	
	// components
	PositionAnimator			myPositionAnimator;
	
	// settings
	public float			duration = 0.2f;
	public float			delay = 0.1f;
	
	IEnumerator Start() {		
		GameObject GO = GameObject.FindWithTag("BoosterCtr");

		myPositionAnimator = GetComponent(typeof(PositionAnimator)) as PositionAnimator;
		
		yield return new WaitForSeconds(delay);
		
		// The target is the booster's position moved one unit toward negative z, and the move
		// lasts `duration` seconds.
		myPositionAnimator.StartFixedDurationAnimation(GO.transform.position+new Vector3(0f,0f,-1f), duration);
	}
	
	void OnAnimationEnd() {
		Destroy(gameObject);
	}
}
