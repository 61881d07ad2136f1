using UnityEngine;

/// <summary>
/// Anything that can be attacked: hit points, attack settings and the effects boosters apply.
/// </summary>
public class Target : MonoBehaviour {
	public int hitPoints;
	public float attackRange;
	public float sightRange;
	public int attackDamage;
	public float attackDelay;
	public LayerMask attackLayerMask;
	public HPBar hpBar;
	public bool visible = true;
	
	private int myMaxHitPoints;
	private bool myShielded;
	
	public bool alive {
		get { return hitPoints > 0; }
	}
	
	public Collider colliderInChildren {
		get { return (Collider)GetComponentInChildren(typeof(Collider)); }
	}
	
	public void ShowHealthBar(bool show) {
		if (hpBar) {
			hpBar.show = show;
		}
	}
	
	/// <summary>
	/// A negative damage heals, up to the hit points held before the first change.
	/// </summary>
	public virtual void ApplyDamage(int damage) {
		if (myShielded)
			return;
		
		// Subclasses declare their own Awake, so the maximum is taken at the first change, when
		// hit points are still full.
		if (myMaxHitPoints == 0) {
			myMaxHitPoints = hitPoints;
		}
		hitPoints = Mathf.Min(hitPoints - damage, myMaxHitPoints);
		
		if (hpBar) {
			hpBar.value = hitPoints * 1.0f / myMaxHitPoints;
		}
	}
	
	public void ApplyAttackChange(float multiplier) {
		attackDamage = Mathf.RoundToInt(attackDamage * multiplier);
	}
	
	public void ApplySpeedChange(float multiplier) {
		Platformer3DController controller = GetComponent<Platformer3DController>();
		controller.movement.speed *= multiplier;
	}
	
	public void ApplyShieldEffect(bool on) {
		myShielded = on;
	}
}
