/*
 * Flies this object toward where the object tagged MonsterCore appears on screen, then spawns an
 * optional explosion and destroys itself. Start finds the target and, after a short delay, sets
 * the flag that lets Update start moving. If no core is found, Update does nothing and the object
 * stays where it is.
 */
using UnityEngine;
using System.Collections;

public class BoosterFlyToMonster : MonoBehaviour
{
	public GameObject explosionPrefab;
	private Transform myTarget;
	private bool myUpdate;
	private float speed = 7.0f;
	private float delay = 0.3f;
	
	private float maxLifeTime = 0.9f;
	private float minDistance = 0.2f;
	private float maxDistance = 1.0f;
	private TimedAction myLifeTimer = new TimedAction(1.0f);

	IEnumerator Start()
	{
		myLifeTimer.delay = maxLifeTime;
		
		GameObject monsterCoreObject = GameObject.FindWithTag("MonsterCore");
		if (monsterCoreObject) {
			myTarget = monsterCoreObject.transform;
		}
	
		// Movement is held back for this delay (0.3 s) after spawning.
		yield return new WaitForSeconds(delay);
		myUpdate = true;
	}

	void Update()
	{
		if (this == null) return;
		if (myTarget == null) return;
		
		if (myUpdate) {
			Vector3 pos = Camera.main.WorldToScreenPoint(myTarget.position);
			// The core is projected to screen space and back through the puzzle camera at depth
			// 17. The goal follows where the core appears on screen, not its world position.
			pos.z = 17f;
			Vector3 targetPos = PuzzleCamera.Instance.cameraComponent.ScreenToWorldPoint(pos);
			
			// Lerp with deltaTime*speed closes a fixed fraction of the remaining gap each frame
			// (7% at 0.01 s), so the object slows as it nears the goal.
			transform.position = Vector3.Lerp(transform.position, targetPos, Timer.deltaTime * speed);
			
			float distance = Vector3.Distance(transform.position, targetPos);
			
			if (distance < maxDistance) {
				// Inside 1 unit, the object explodes within 0.2 units or once the 0.9-second life
				// timer is ready. Ready is only called, with the frame time, while inside that
				// range.
				if (myLifeTimer.Ready(Timer.deltaTime) || distance < minDistance) {
					if (explosionPrefab) {
						Instantiate(explosionPrefab, transform.position, Quaternion.identity);
					}
					
					Destroy(gameObject);
				}
			}
		}
	}
}
