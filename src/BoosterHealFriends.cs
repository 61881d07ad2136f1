/*
 * Heals every target as soon as the effect starts and attaches healing particles to each one.
 */
using UnityEngine;

public class BoosterHealFriends : BoosterEffect
{
	public int amountHealed;
	public AudioClip sfxBoosterHeal;

	public GameObject healingParticlesPrefab;

	public override void CleanUp()
	{
		Destroy(gameObject);
	}

	void Awake()
	{
		text = Localization.GetTranslation("BOOSTER_NAME_HEALFRIENDS");
	}
	
	void Start()
	{
		if (audio.volume > 0f) {
			audio.PlayOneShot(sfxBoosterHeal);
		}
		
		StartTimer();
		
		foreach (Target target in targets) {
			// Each target must be a Friend, or this cast throws.
			Friend friend = (Friend) target;
			
			// A zero or negative amountHealed means full heal. Otherwise the heal is applied as
			// negative damage.
			if (amountHealed <= 0) {
				friend.SetHPToFull();
			} else {
				friend.ApplyDamage(-amountHealed);
			}
			
			GameObject ps = (GameObject) Instantiate(healingParticlesPrefab, friend.transform.position, Quaternion.identity);
			// The particles are parented to the friend so they follow it.
			ps.transform.parent = friend.transform;
		}
	}
}
