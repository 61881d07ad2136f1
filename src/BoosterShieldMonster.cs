/*
 * Shields the first target while any instance of this effect is active. A static counter lets
 * overlapping boosters share one shield. The first instance applies the shield effect and spawns
 * the shield, switching to a fallback material if the shader is unsupported. Support is checked
 * only once, on the first spawn. CleanUp removes the shield only when the last instance ends, and
 * ResetCounter zeroes the shared count.
 */
using UnityEngine;
using System.Collections;

public class BoosterShieldMonster : BoosterEffect
{
	public GameObject shieldPrefab;
	public Vector3 shieldOffset;
	public Material fallbackMaterial;

	private Target myTarget;
	private GameObject myShield;
	
	protected static int counter;
	protected static bool checkShaderSupport;
	protected static bool shaderSupported;

	public override void CleanUp()
	{
		counter -= 1;
		
		if (counter == 0) {
			if (myTarget) {
				myTarget.ApplyShieldEffect(false);
				
				// The shield is found by its clone name, so renaming the prefab would stop it
				// being removed.
				Transform t = myTarget.transform.Find("Shield(Clone)");
				if (t) {
					Destroy(t.gameObject);
				}
			}
		}
		
		Destroy(gameObject);
		audio.Stop();
	}

	public static void ResetCounter()
	{
		counter = 0;
	}

	void Awake()
	{
		text = Localization.GetTranslation("BOOSTER_NAME_FORCEFIELD");
	}
	
	IEnumerator Start()
	{
		audio.Play();
		StartTimer();
		
		myTarget = targets[0];

		if (counter == 0) {
			myTarget.ApplyShieldEffect(true);
			
			myShield = (GameObject) Instantiate(shieldPrefab);
			myShield.transform.parent = myTarget.transform;
			myShield.transform.localPosition = shieldOffset;			

			if (!checkShaderSupport) {
				shaderSupported = myShield.renderer.material.shader.isSupported;
				checkShaderSupport = true;
			}

			if (!shaderSupported) {
				myShield.renderer.material = fallbackMaterial;
			}
		}
		
		counter++;
		
		// Only the first instance creates the shield, but every instance finds it, stops any
		// blinking and shows it. A new booster therefore refreshes an expiring shield.
		Transform shield = myTarget.transform.Find("Shield(Clone)");
		if (shield) {
			shield.SendMessage("StopBlink");
			shield.renderer.enabled = true;
		}
		
		float blinkTime = duration * 0.3f;
		yield return new WaitForSeconds(duration - blinkTime);
		
		// Blinking starts for the last 30% of the duration, and only if no other instance remains
		// active. For example, a duration of 10 waits 7 seconds.
		if (counter == 1 && shield) {
			shield.SendMessage("StartBlink");
		}
	}
}
