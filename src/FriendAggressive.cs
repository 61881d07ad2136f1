using UnityEngine;
using System.Collections;

/// <summary>
/// While the base state is Idle or Follow, a second state machine hunts and attacks enemies
/// instead.
/// </summary>
public class FriendAggressive : Friend {
	public enum AggressiveState { 
		Standby, // Not doing anything
		Hunt,
		Attack,
		Retreat, // Go back to Monster
	}; 
	
	private AggressiveState myAggrState = AggressiveState.Standby;
	
	private Target myTarget;	
	private TimedAction myEnemyScanTimer = new TimedAction(2f);
	private bool myIsReadyForAttack = true;
	private TimedAction myAttackTimer;
	
	public override void Wake(Vector3 worldPosition) {
		base.Wake(worldPosition);
		myAggrState = AggressiveState.Standby;
		myIsReadyForAttack = true;
		// Recreated on every wake so attackDelay changes on the base take effect and the cooldown
		// starts fresh.
		myAttackTimer = new TimedAction(attackDelay);
	}
	
	protected override void UpdateIdle() {
		UpdateAggressive();
	}
	
	protected override void UpdateFollow() {
		UpdateAggressive();
	}
	
	private void UpdateAggressive() {
		// The cooldown only counts down after an attack has used it.
		if (!myIsReadyForAttack && myAttackTimer.Ready(Timer.deltaTime)) {
			myIsReadyForAttack = true;
		}
		
		switch (myAggrState) {
		case AggressiveState.Standby: UpdateStandby(); break;
		case AggressiveState.Hunt: UpdateHunt(); break;
		case AggressiveState.Attack: UpdateAttack(); break;
		case AggressiveState.Retreat: UpdateRetreat(); break;
		}
	}
	
	private void UpdateStandby() {
		// Findpath to nearest monster
		if (myEnemyScanTimer.Ready(Timer.deltaTime)) {
			myTarget = FindNearestEnemy();
			if (myTarget) {
				myAggrState = AggressiveState.Hunt;
				return;
			}	
			else {
				myAggrState = AggressiveState.Standby;
			}
		}
		
		switch (state) {
		case State.Idle: base.UpdateIdle(); break;
		case State.Follow: base.UpdateFollow(); break;
		}
	}
	
	private void UpdateHunt() {
		// Get to target and attack it
		if (myTarget && myTarget.alive) {
			if (IsTargetInRange(myTarget, attackRange)) {
				myController.StopMove();
				myAggrState = AggressiveState.Attack;
			}
			else {
				MoveTo(myTarget.transform.position);	
			}
		}
		else {
			myAggrState = AggressiveState.Standby;
		}
		
		switch (state) {
		case State.Idle: 
			base.UpdateIdle();
			// Becoming Follow this frame means the monster was just found; the rest of the frame
			// is skipped.
			if (state == State.Follow) // Don't continue
				return;
			break;
		case State.Follow: 
			// While following, leaving sightRange of the monster drops the target and switches to
			// Retreat.
			if (!CheckIsMonsterNearEnough()) // Dismiss target if Monster is too far
				return; 
			break;
		}
	}
	
	private void UpdateAttack() {
		// If friend is assigned to something to attack, do it
		if (myTarget && myTarget.alive) {
			if (IsTargetInRange(myTarget, attackRange)) {
				if (myIsReadyForAttack) {
					// Strike attack focus
					Vector3 dir = myTarget.transform.position - transform.position;
					// Flattened so the friend turns toward the target without tilting.
					dir.y = 0;
					myController.movement.direction = dir.normalized;
					
					// Hidden targets are not struck, yet the cooldown is still spent.
					if (myTarget.visible) {
						myTarget.ShowHealthBar(true);
						// Strike attack
						SendMessage("DidAttack", null, SendMessageOptions.DontRequireReceiver);
					}
					
					myIsReadyForAttack = false;
				}
			}
			else {
				myAggrState = AggressiveState.Hunt;
			}
		}
		else {
			myAggrState = AggressiveState.Standby;
		}

		switch (state) {
		case State.Idle: 
			base.UpdateIdle();
			if (state == State.Follow) // Don't continue
				return;
			break;
		case State.Follow: 
			if (!CheckIsMonsterNearEnough()) // Dismiss target if Monster is too far
				return; 
			break;
		}
	}
	
	private void UpdateRetreat() {
		// If friend is in follow state, go back to monster
		if (state == State.Follow && !IsTargetInRange(myMonster, minDistanceToMonster)) {
			base.UpdateFollow();
		}
		else {
			myController.StopMove();
			myAggrState = AggressiveState.Standby;
		}
	}
	
	private Target FindNearestEnemy() {
		Target nearestTarget = null;
		Collider[] targetCols = Physics.OverlapSphere(transform.position, sightRange, attackLayerMask);
		if (targetCols.Length > 0) {
			// Pick smallest distance
			float nearestDistance = Mathf.Infinity;
			
			for (int i = 0; i < targetCols.Length; ++i) {
				
				// NOTE: Friend should be in seperate layer from enemies, and pass in 
				// PlayerAttack viz layermask
				if (targetCols[i].tag == "Enemy" && targetCols[i].transform.parent != null) {
					float distance = (targetCols[i].transform.position - transform.position).sqrMagnitude; 
					// Only a closer candidate is checked for being a living Target, so dead ones
					// never replace a valid pick.
					if (distance < nearestDistance) {
						Target finalCheck = (Target)targetCols[i].transform.parent.GetComponent(typeof(Target));
						if (finalCheck && finalCheck.alive) {
							nearestDistance = distance;
							nearestTarget = finalCheck;
						}
					}
				}
			}
		}
		return nearestTarget;		
	}
	
	private bool CheckIsMonsterNearEnough() {
		float maxRange = sightRange;
		bool isInRange = IsTargetInRange(myMonster, maxRange);
		if (!isInRange) {
			myTarget = null;
			myAggrState = AggressiveState.Retreat;
		}
		return isInRange;
	}

	private IEnumerator DidAttack() {
		// Give some time to attack (assumes attack anim is play until done, 
		// before it returns here)
		
		// Half a second of animation is when we do damage
		yield return new WaitForSeconds(0.5f);
		if (myTarget != null) {
			myTarget.SendMessage("ApplyDamage", attackDamage, SendMessageOptions.DontRequireReceiver);							
		}
	}

}
