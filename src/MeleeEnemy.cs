/*
 * Drives a melee enemy that chases a target and hits it at close range. Awake records the starting
 * hit points as the maximum and shows the walk animation, and Start picks a target and begins
 * hunting. Each frame Update measures the distance to the target and switches between Hunt and
 * Attack around attackRange. OnEnterState swaps animations, path-finding targets and movement for
 * each state. Kill, game-clear and game-over messages end in Dead or Idle, and Wake restores the
 * enemy for reuse.
 */
using UnityEngine;

public class MeleeEnemy : Enemy 
{
	public PlaneSpriteAnimator animWalk;
	public PlaneSpriteAnimator animAttack;
	public PlaneSpriteAnimator animDie;
	
	PlaneSpriteAnimator myCurrentAnim;
	TimedAction myAttackTimer;
	PathFinding myPathFinding;
	int myMaxHitPoints;
	
	bool myIsDead;
	
	/// <summary>
	/// Hides and stops the previous animation before showing the new one, so only one sprite is
	/// ever visible; assigning null throws.
	/// </summary>
	protected PlaneSpriteAnimator currentAnim
	{
		get { return myCurrentAnim; }
		set 
		{
			if (myCurrentAnim != null)
			{
				myCurrentAnim.renderer.enabled = false;
				myCurrentAnim.Stop();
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
				
		// Fraction of health left, e.g. 30 of 100 hit points gives 0.3.
		if (hpBar)
			hpBar.value = hitPoints*1f/myMaxHitPoints;
		
		if (hitPoints <= 0)
		{
			Kill();
			return;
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
		
		hitPoints = myMaxHitPoints;
		if (hpBar)
		{
			hpBar.value = 1f;
			hpBar.show = false;
		}
		myIsDead = false;
		visible = true;
		
		myTarget = GetMonsterObject();
		state = State.Hunt;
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
		
		currentAnim.Stop();
	}
	
	public virtual void Attack()
	{
		if (myTarget != null)
		{
			// SendMessage requires a receiver here, while DidAttack is optional on this object.
			myTarget.SendMessage("ApplyDamage", attackDamage);
			this.SendMessage("DidAttack", null, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		// Built after base.Awake so that attackDelay is already set.
		myAttackTimer = new TimedAction(attackDelay);
		currentAnim = animWalk;
		myPathFinding = GetComponent(typeof(PathFinding)) as PathFinding;
		// The hit points set before play become the cap that Wake and Reset restore.
		myMaxHitPoints = hitPoints;
	}
	
	void OnEnable()
	{
		// Listeners are added here and removed in OnDisable, so they do not pile up across enable
		// cycles.
		Messenger.Listen(typeof(GameClearMessage), OnGameClear);
		Messenger.Listen(typeof(GameOverMessage), OnGameOver);
		
		if (currentAnim)
			currentAnim.Play();
	}
	
	void OnDisable()
	{
		Messenger.Remove(typeof(GameClearMessage), OnGameClear);
		Messenger.Remove(typeof(GameOverMessage), OnGameOver);
	}
	
	void OnGameOver(Message message)
	{
		state = State.Idle;			
	}
	
	void OnGameClear(Message message)
	{
		Kill();
	}
	
	void Start()
	{
		myTarget = GetMonsterObject();
		state = State.Hunt;
	}
	
	protected override void OnExitState (State s)
	{
		//nothing for now
	}
	
	protected override void OnEnterState (State s)
	{
		if (s == State.Hunt)
		{
			if (myTarget != null)
			{
				myPathFinding.target = myTarget.transform;
				currentAnim = animWalk;
				currentAnim.Play();
			}
		}
		else if (s == State.Attack)
		{
			myPathFinding.target = null;
			myController.StopMove();
			currentAnim = animAttack;
			currentAnim.Play();
			// Primes the timer with its full delay on entering Attack.
			myAttackTimer.currentTick = myAttackTimer.delay;
		}	
		else if (s == State.Dead)
		{
			// A wreckable enemy hands its death to ReplaceWithWreck; otherwise the die animation
			// restarts from its first frame.
			if (wreckable)
			{
				this.SendMessage("ReplaceWithWreck");
			}
			else 
			{
				currentAnim = animDie;
				currentAnim.ResetAndStop();
				currentAnim.Play();	
			}
			visible = false;
		}
		else if (s == State.Idle)
		{
			myController.StopMove();
		}
	}
	
	void Update()
	{
		// Once Dead has been seen, every frame only runs Reset until Wake clears the flag.
		if (myIsDead)
		{
			Reset();
			return;
		}
		
		Vector3 dirToTarget = Vector3.zero;
		// With no target, the distance stays infinite, so Hunt never switches to Attack and
		// dirToTarget stays zero.
		float distToTarget = float.PositiveInfinity;
		TargetNearest();
		
		if (myTarget != null)
		{	
			dirToTarget =  myTarget.transform.position - transform.position;
			distToTarget = dirToTarget.magnitude;
		}
		
		switch (state)
		{
		case State.Hunt :
			Vector3 moveDir = Vector3.zero;
			
			if (distToTarget > attackRange)
			{		
				// A next point of Vector3.zero is treated as no path, and the enemy heads straight
				// for the target instead.
				if (myPathFinding != null && myPathFinding.nextPoint != Vector3.zero)
				{
					moveDir = (myPathFinding.nextPoint - transform.position).normalized; 
				}
				else
				{
					 moveDir = (dirToTarget.normalized);
				}
			}
			else
			{
				state = State.Attack;
				return;
			}
			
			// A zero direction, as when there is no target, leaves the controller untouched.
			if (moveDir != Vector3.zero)
				myController.Move(moveDir);
			
			if (myTarget != null && !IsFacingMonster())
			{
				Flip();
			}
			break;
			
		case State.Attack :
			
			// Leaving range drops back to Hunt at once, before any facing or attack this frame.
			if (distToTarget > attackRange)
			{
				state = State.Hunt;
				return;
			}
			
			if (myTarget != null)
			{
				if (!IsFacingMonster())
				{
					Flip();
				}
				if (myAttackTimer.Ready(Timer.deltaTime))
				{
					Attack();
				}
			}
			else
			{
				state = State.Idle;
			}
			break;
		case State.Idle :
			//do nothing
			break;
			
		case State.Dead :
			myIsDead = true;
			break;
		}
	}
}
