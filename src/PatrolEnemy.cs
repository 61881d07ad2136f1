/*
 * Drives an enemy that walks back and forth, turning at obstacles and knocking back or damaging
 * whatever it runs into. Start faces it toward the object tagged MonsterCore and starts the RunFSM
 * coroutine, which Wake also starts again. Collision and trigger callbacks set states such as
 * TurnAround, Slammed and Dead. RunFSM then resolves those states frame by frame, and OnEnterState
 * applies their movement and animation. When RunFSM sees Dead, it sets isDead, ends its loop and
 * calls Reset.
 */
using UnityEngine;
using System.Collections;


public class PatrolEnemy : Enemy {
	
	public PlaneSpriteAnimator animWalking;
	public PlaneSpriteAnimator animTurning;
	public PlaneSpriteAnimator animDying;
	
	public AudioClip sfxBump;
		
	PlaneSpriteAnimator myCurrentAnim;
	
	int myMaxHitPoints;
	
	
	bool isDead = false;

	Vector3 myMoveDir;
	float lastFlipTime;
	/// <summary>
	/// Minimum seconds between wall-hit turns.
	/// </summary>
	float flipRepeatTime = 1f;
	
	/// <summary>
	/// Hides the previous animation but does not stop it.
	/// </summary>
	protected PlaneSpriteAnimator currentAnim
	{
		get { return myCurrentAnim; }
		set 
		{
			if (myCurrentAnim != null)
			{
				myCurrentAnim.renderer.enabled = false;
			}
			myCurrentAnim = value;
			myCurrentAnim.renderer.enabled = true;
		}
	}
	
	public override void ApplyDamage(int damage)
	{
		if (state == State.Dead)
			return;
		
		base.ApplyDamage(damage);
				
		if (hpBar)
			hpBar.value = hitPoints*1f/myMaxHitPoints;
		
		if (hitPoints <= 0)
		{
			Kill();
		}
	}
	
	public override void Kill()
	{
		base.Kill();
		
		currentAnim.Stop();
		myController.StopMove();
		state = State.Dead;
	}
	
	public override void Wake( Vector3 worldPosition )
	{
		base.Wake(worldPosition);
		
		isDead = false;
		visible = true;
		StartCoroutine(RunFSM());

	}
	
	public override void Reset()
	{
		base.Reset();
		
		hitPoints = myMaxHitPoints;
		if (hpBar)
		{
			hpBar.value = 1f;
			hpBar.show = false;
		}
		isDead = false;
		currentAnim.Stop();
	}
	
	void OnEnable()
	{
		Messenger.Listen(typeof(GameClearMessage), OnGameClear);
	}
	
	void OnDisable()
	{
		Messenger.Remove(typeof(GameClearMessage), OnGameClear);
	}
	
	void OnGameClear(Message message)
	{
		Kill();
	}
	
	void OnControllerColliderHit( ControllerColliderHit hit )
	{
		if (state == State.Dead)
			return;
		
		if (hit.collider.tag == "DeadZone")
		{
			Kill();
			return;
		}
		// Hits taken while moving mostly downward, such as landing on the ground, do not turn the
		// enemy around.
		if (hit.moveDirection.y < -0.3f) 
		{
			return;
		}
		// The check is strict: after a turn at 10.0, hits at 10.5 or 11.0 are ignored and a hit at
		// 11.1 turns again.
		if (lastFlipTime + flipRepeatTime < Time.time)
		{
			state = State.TurnAround;
			lastFlipTime = Time.time;
		}
	}
	
	void OnChildTriggerEnter(Collider other)
	{
		if (state == State.Dead)
			return;
		
		// Running into the monster or a friend damages it and knocks this enemy back.
		if (other.tag == "Monster" || other.tag == "Friend")
		{
			state = State.Slammed;
			other.SendMessage("ApplyDamage", attackDamage);
		}
		else if (other != collider)
		{
			if (other.tag == "Enemy" || other.tag == "Building")
			{
				state = State.TurnAround;
				// Sets the turn time so that a wall hit right after this turn does not flip the
				// enemy again.
				lastFlipTime = Time.time;
			}
		}
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		currentAnim = animWalking;
		myMaxHitPoints = hitPoints;
	}
	
	void Start()
	{
		myTarget = GameObject.FindWithTag("MonsterCore");
		
		if (myTarget != null)
		{
			float dirToCoreSign = myTarget.transform.position.x - transform.position.x;
			// The enemy faces right only when the core is strictly to its right; equal x faces
			// left.
			if (dirToCoreSign > 0)
			{
				FlipRight();
			}
			else
			{
				FlipLeft();
			}
		}
		
		StartCoroutine(RunFSM());
	}
			
	protected override void OnEnterState (State s)
	{
		if (s == State.Patrol)
		{
			myMoveDir = (IsFacingLeft()?-Vector3.right:Vector3.right);
			myController.Move(myMoveDir);
			currentAnim = animWalking;
			currentAnim.Play();
		}
		else if (s == State.Idle)
		{
			myController.StopMove();
		}
		else if (s == State.Slammed)
		{
			myController.StopMove();
			float hForce = 2;
			if (audio.volume > 0)
			{
				audio.PlayOneShot(sfxBump);
			}
			// The knockback points away from the facing side, e.g. facing right gives (-2, 5, 0).
			Vector3 v = (IsFacingRight()?-Vector3.right:Vector3.right);
			v *= hForce;
			v += Vector3.up*5;
			myController.movement.inAirVelocity = v;
		}
		else if (s == State.TurnAround)
		{
			myController.StopMove();
			// Clearing the direction stops any leftover walking while the turn animation plays.
			myController.movement.direction = Vector3.zero;
			currentAnim = animTurning;
			currentAnim.Play();
		}
		else if (s == State.Dead)
		{
			if (wreckable)
			{
				this.SendMessage("ReplaceWithWreck");
			}
			else 
			{
				currentAnim = animDying;
				currentAnim.ResetAndStop();
				currentAnim.Play();
			}
			visible = false;
		}
	}
	
	protected override void OnExitState (State s)
	{
		//nothing for now
	}
	
	/// <summary>
	/// Runs once per frame until isDead is set, so the Slammed and Dead waits hold the loop without
	/// blocking other updates.
	/// </summary>
	IEnumerator RunFSM()
	{
		DetermineInitialDirection();
		state = State.Patrol;	
		currentAnim = animWalking;
		currentAnim.Play();
		while (!isDead)
		{				
			switch (state)
			{
			
			case State.Patrol :
				//nothing for now
				break;
				
			case State.Slammed :
				// After the 1.5 second stun, the enemy resumes patrolling unless it died while
				// waiting.
				yield return new WaitForSeconds(1.5f);
				if (state != State.Dead)
					state = State.Patrol;
				break;
				
			case State.TurnAround :
				// The turn happens at once: the turn animation is reset, the sprite is flipped,
				// and Patrol starts again on the same pass.
				animTurning.ResetAndStop();
				Flip();
				if (state != State.Dead)
					state = State.Patrol;
				break;
				
			case State.Idle :							
				//do nothing
				break;
			
			
			case State.Dead :
				if (wreckable)
				{
					isDead = true;
				}
				else
				{
					// Waits for the dying animation to play before the loop ends; a wreck needs no
					// wait.
					yield return new WaitForSeconds(1.0f);
					isDead = true;
				}
				break;
			default:
				break;
			}
			yield return 0;
		}
		
		// Restores full hit points, hides the bar and clears isDead, so a later Wake can start
		// RunFSM again.
		Reset();
	}
}
