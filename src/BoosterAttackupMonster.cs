/*
 * Applies an attack multiplier to the first booster target and attaches a chakra effect to each of
 * the first two objects tagged "MonsterHand". A static counter is shared by all instances. Only
 * the first overlapping booster applies these changes, and only the last one to clean up reverts
 * them. Start also switches the music to the booster state for 1.7 seconds.
 */
using UnityEngine;
using System.Collections;

public class BoosterAttackupMonster : BoosterEffect
{
	public float attackMultiplier;
	public AudioClip sfxBoosterAttack;
	
	public Transform chakraPrefab;
	
	protected static int counter = 0;
	
	private Target myTarget;
	private Transform myLChakra;
	private Transform myRChakra;
	
	private GameObject[] myHands;
	
	public override void CleanUp()
	{
		// Decrementing before the test means stacked boosters revert once, e.g. counter 2 → 1
		// (nothing) → 0 (revert).
		if (--counter == 0)
		{
			if (attackMultiplier != 0)
			{
				myTarget.ApplyAttackChange(1f / attackMultiplier);
			}
			
			if(myHands != null && myHands.Length >= 2)
			{
				// The effects are looked up by clone name because only the instance that spawned
				// them holds the references.
				myLChakra = myHands[0].transform.Find("Chakra Purple(Clone)");
				myRChakra = myHands[1].transform.Find("Chakra Purple(Clone)");
				
				if(myLChakra)
					Destroy(myLChakra.gameObject);
				
				if(myRChakra)
					Destroy(myRChakra.gameObject);
			}
		}
		Destroy(gameObject);
	}
	
	public static void ResetCounter()
	{
	    counter = 0;
	}
	
	private void Awake()
	{
		text = Localization.GetTranslation("BOOSTER_NAME_ATTACKBOOST"); // Boost Attack dmg
	}
	
	private IEnumerator Start()
	{
		StartTimer();
		myTarget = targets[0];

		myHands = GameObject.FindGameObjectsWithTag("MonsterHand");
		
		if (counter == 0)
		{
			if (attackMultiplier != 0)
			{
				myTarget.ApplyAttackChange(attackMultiplier);
			}
			
			if(myHands != null && myHands.Length >= 2)
			{
				myLChakra = (Transform)Instantiate(chakraPrefab, myHands[0].transform.position, Quaternion.identity);
				myLChakra.parent = myHands[0].transform;
				
				myRChakra = (Transform)Instantiate(chakraPrefab, myHands[1].transform.position, Quaternion.identity);
				myRChakra.parent = myHands[1].transform;
			}
		}
		// Counting up after the test makes a second booster see 1 and skip the setup.
		counter++;

		BGM.Instance.state = BGM.State.BoosterAttack;
		
		yield return 0;
		
		if(audio.volume > 0f)
			audio.PlayOneShot(sfxBoosterAttack);
		
		yield return new WaitForSeconds(1.7f);
		
		BGM.Instance.state = BGM.State.Default;
	}
}
