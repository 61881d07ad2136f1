/*
 * Speeds up the first target while any instance of this effect is active, with a static counter
 * acting as a shared count. The first instance applies speedMultiplier and parents two foot trails
 * to the object tagged MonsterCore. In the last instance, CleanUp applies the reciprocal and
 * destroys both trails, which it finds by their clone names. ResetCounter zeroes the count.
 */
using UnityEngine;

public class BoosterSpeedupMonster : BoosterEffect
{
	public float speedMultiplier;
	public AudioClip sfxBoosterSpeed;
	
	public Transform footTrailPrefab;

	private Target myTarget;
	private bool myHaveWeSpeedup;
	private int myCount;
	
	private GameObject[] myFeet;
	private GameObject myBody;

	protected static int counter;

	public override void CleanUp()
	{
		counter -= 1;
		
		if (counter == 0) {
			if (speedMultiplier != 0f) {
				// Passes the reciprocal of the value applied in Start; for example, 0.5 after 2.
				myTarget.ApplySpeedChange(1 / speedMultiplier);
			}
			
			if (myBody) {
				Transform trail = myBody.transform.Find(footTrailPrefab.name + "(Clone)");
				if (trail) {
					Destroy(trail.gameObject);
				}
				
				// Start appends "2" to the second trail's name, so this name matches only that
				// trail.
				Transform trail2 = myBody.transform.Find(footTrailPrefab.name + "(Clone)2");
				if (trail2) {
					Destroy(trail2.gameObject);
				}
			}
		}
		
		Destroy(gameObject);
	}

	public static void ResetCounter()
	{
		counter = 0;
	}

	void Awake()
	{
		text = Localization.GetTranslation("BOOSTER_NAME_SPEEDUP");
	}
	
	void Start()
	{
		if (audio.volume > 0f) {
			audio.PlayOneShot(sfxBoosterSpeed);
		}
		
		StartTimer();
		
		myTarget = targets[0];
		myFeet = GameObject.FindGameObjectsWithTag("MonsterFoot");
		myBody = GameObject.FindGameObjectWithTag("MonsterCore");

		if (counter == 0) {
		
			// Trails are made only for a nonzero multiplier and only when at least two objects are
			// tagged MonsterFoot.
			if (speedMultiplier != 0f) {
				myTarget.ApplySpeedChange(speedMultiplier);

				// foot trail
				if (myFeet != null && myFeet.Length >= 2) {
					Transform trail = (Transform) Instantiate(footTrailPrefab, myFeet[0].transform.position, Quaternion.identity);
					Transform trail2 = (Transform) Instantiate(footTrailPrefab, myFeet[1].transform.position, Quaternion.identity);
					trail2.name += "2";
					
					trail.parent = myBody.transform;
					trail2.parent = myBody.transform;
				}
			}
			
		}
		
		counter++;
	}
}
