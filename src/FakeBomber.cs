/*
 * After startDelay, moves the object along its local right axis at speed. It is destroyed once it
 * is more than half a viewport width beyond the left edge of the main camera's view.
 */
using UnityEngine;
using System.Collections;

public class FakeBomber : MonoBehaviour
{
	private bool myUpdate;
	public float speed = 0.1f;
	public float startDelay = 2.0f;

	IEnumerator Start()
	{
		// Volume is set from the player's effects setting before any waiting.
		audio.volume = PlayerPrefsManager.VolumeSfx;
		
		yield return new WaitForSeconds(startDelay);
		myUpdate = true;
	}
	
	void Update()
	{
		if (myUpdate) {
			transform.Translate(Vector3.right * speed * Timer.deltaTime);
			
			if (Camera.main.WorldToViewportPoint(transform.position).x < -0.5f) {
				Destroy(gameObject);
			}
		}
	}
}
