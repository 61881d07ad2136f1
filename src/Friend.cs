/*
 * Runs each friend character as a state machine that Update dispatches on every frame. Assigning
 * the state property records the previous state, then runs OnExitState (switching on the old
 * state) and OnEnterState (switching on the new one). Leaving a state can publish a lost, saved or
 * died message, and entering Inactive hides the object until Wake reactivates it. Awake caches
 * components and the starting hit points. Start then looks up the Monster and Portal by tag, which
 * every Update path after Idle relies on.
 */
using UnityEngine;

public class Friend : ControllableCharacter {
	public enum State { Inactive, Idle, Follow, GetIntoPortal, Teleport, Dying };
	public enum Type { None, Cat, Cow, Bear, Monkey, Anything };
	
	public Type type = Type.None;
	public FriendEmoticon emoticon;
	[HideInInspector]
	public int index = 0;
	public Transform wayPointPrefab;
	public Vector3 waypointOffset;
	public float minDistanceToMonster = 1f; // (Follow) will stop when it gets this near Monster
	public float maxDistanceToMonster = 5f; // (Follow) will go back to (Idle) if further than this
	public float minDistanceToNextFriend = 0.75f; // (Follow) will stop when it gets this near minDistanceToMonster + minDistanceToNextFriend
	public AudioClip sfxFriendDie;
	
	/// <summary>
	/// In UpdateGetIntoPortal, a distance below this switches the friend to Teleport.
	/// </summary>
	private const float MIN_DISTANCE_TO_PORTAL = 1f; // Max distance between friend and monster entrance, used for collision detection
	
	protected PathFinding myPathFinding;
	protected Platformer3DController myController;
	protected Monster myMonster;
	protected Portal myPortal;
	private State myState = State.Inactive;
	/// <summary>
	/// Only OnExitState reads this, to decide which leave-state message to send.
	/// </summary>
	private State myPrevState = State.Inactive;
	private int myMaxHitPoints;
	private Transform myWaypoint;
	protected TimedAction myDeathSeq = new TimedAction(1); // For Dying state
	protected TimedAction myTeleportSeq = new TimedAction(1); // For Teleport state
	/// <summary>
	/// ApplyDamage refreshes and arms this timer. When Update finds it ready, the emoticon reverts
	/// to match the current state.
	/// </summary>
	protected TimedAction myAlertEmoticon = new TimedAction(3);
	
	public State state {
		get { return myState; }
		// Previous and current state are both set before the exit and enter handlers run, because
		// those handlers read them. Assigning the same state again still runs both; for example,
		// setting Idle while already Idle calls StopMove again.
		set { 
			myPrevState = myState; 
			myState = value; 
			OnExitState();
			OnEnterState();
		}
	}
	
	public override void StopMove() {
		myController.StopMove();
	}
	
	public override void MoveTo(Vector3 point) {
		myWaypoint.position = point + waypointOffset;
		myPathFinding.target = myWaypoint;
		Vector3 dir = Vector3.zero;
		// A zero next point is treated as no path yet, so the friend stays put for that frame.
		if (myPathFinding != null && myPathFinding.nextPoint != Vector3.zero) {
			dir = (myPathFinding.nextPoint - transform.position).normalized;
			myController.Move(dir);
		}
	}
	
	public void Reset() {
		// Unity also calls Reset in the editor; this guard keeps it from touching the controller
		// outside play mode.
		if (!Application.isPlaying)
			return;
		myController.Reset();
		myTeleportSeq.Refresh();
		if (emoticon) {
			emoticon.state = FriendEmoticon.State.None;
		}
		transform.localPosition = Vector3.zero;
		// Deactivating also triggers OnDisable, so an inactive friend stops listening for
		// GameClearMessage.
		gameObject.active = false;
	}
	
	public virtual void Wake(Vector3 worldPosition) {
		gameObject.active = true;
		transform.position = worldPosition;
		// This runs the exit handler for the old state. Coming from Inactive it publishes nothing.
		state = State.Idle;
		// Placed after the state change, because entering Idle calls StopMove.
		myController.movement.direction = -Vector3.forward; // Just look forward for fun
		SetHPToFull();
		ShowHealthBar(true);
		SendMessage("DidWake", null, SendMessageOptions.DontRequireReceiver);
	}
	
	public override void ApplyDamage (int damage) {
		// Teleportation consider as invincible
		if (state != State.Teleport && state != State.Dying) {
			base.ApplyDamage (damage);
		}
		UpdateHPBar();
		
		// When attacked, show alert for 3 seonds, and revert back to appropriate mode
		if (emoticon) {
			emoticon.state = FriendEmoticon.State.Alert;
			myAlertEmoticon.Refresh();
			myAlertEmoticon.active = true;
		}
	}
	
	public void SetHPToFull() {
		hitPoints = myMaxHitPoints;
		UpdateHPBar();
	}
	
	/// <summary>
	/// Skips the previous-state record and both handlers, so it sends no messages and does no
	/// movement changes.
	/// </summary>
	public void OverrideState(State s) {
		myState = s;
	}
	
	protected void Awake() {
		AudioSource audioSource = gameObject.GetComponentInChildren<AudioSource>();
		if (audioSource) {
			audioSource.volume = PlayerPrefsManager.VolumeSfx;	
		}
		
		myPathFinding = (PathFinding)GetComponent(typeof(PathFinding));
		myController = (Platformer3DController) GetComponent(typeof(Platformer3DController));
		myWaypoint = (Transform)Instantiate(wayPointPrefab);
		// Read before any damage, so this is the full hit-point value that SetHPToFull restores.
		myMaxHitPoints = hitPoints;
	}
	
	protected void Start() {
		// Needs objects tagged Monster and Portal to exist when Start runs.
		myMonster = GameObject.FindWithTag("Monster").GetComponent<Monster>();
		myPortal = GameObject.FindWithTag("Portal").GetComponent<Portal>();
	}
	
	protected void Update() {
		if (myAlertEmoticon.Ready(Timer.deltaTime)) {
			if (emoticon) {
				if (state == State.Follow) {
					emoticon.state = FriendEmoticon.State.Safe;
				}
				else if (state == State.Idle) {
					emoticon.state = FriendEmoticon.State.Lost;
				}
				else {
					emoticon.state = FriendEmoticon.State.None;
				}
			}
		}
		
		switch (state) {
		case State.Idle: 
			UpdateIdle(); 
			break;
		case State.Follow: 
			UpdateFollow(); 
			break;
		case State.GetIntoPortal:
			UpdateGetIntoPortal();
			break;
		case State.Teleport: 
			UpdateTeleport(); 
			break;
		case State.Dying:
			UpdateDying();
			break;		
		case State.Inactive:
			UpdateInactive();
			break;
		}
	}
	
	protected virtual void UpdateIdle() {
		// Only Idle, Follow and GetIntoPortal call this, so a zero hit-point count is noticed only
		// in those states.
		if (CheckIsAlive()) {
			if (IsTargetInRange(myMonster, sightRange)) {
				state = State.Follow;
				return;
			}
		}
	}
	
	protected virtual void UpdateFollow() {
		if (CheckIsAlive()) {
			// Stop following if Monster is too far away
			if (!IsTargetInRange(myMonster, maxDistanceToMonster)) {
				state = State.Idle;
				return;
			}
			
			// Stand near Monster
			float followRadius = 0;
			// Each friend stops on its own ring. With the defaults and index 2, the radius is 1 +
			// 2 * 0.75 = 2.5 units from the Monster.
			followRadius = minDistanceToMonster + index * minDistanceToNextFriend;
			if (IsTargetInRange(myMonster, followRadius)) {
				StopMove();
			}
			else {
				// Move to Monster
				MoveTo(myMonster.transform.position);
			}
		}
	}
	
	protected virtual void UpdateGetIntoPortal() {
		if (CheckIsAlive()) {
			Vector3 diff = (myPortal.transform.position - transform.position);
			float distance = diff.magnitude;
			// The friend keeps walking until it is within the portal collider's half-width on x.
			// Teleport starts separately, once the distance drops below 1.
			if (distance > myPortal.collider.bounds.extents.x) {
				MoveTo(myPortal.transform.position);
			}
			if (distance < MIN_DISTANCE_TO_PORTAL) {
				state = State.Teleport;
			}
		}
	}
	
	protected virtual void UpdateTeleport() {
		// Spins on the spot at 1000 degrees per unit of Timer.deltaTime while the teleport timer
		// runs.
		transform.RotateAround(transform.position, Vector3.up, Timer.deltaTime * 1000);
		if (myTeleportSeq.Ready(Timer.deltaTime)) {
			// Leaving Teleport sends Use to the portal and publishes FriendSavedMessage. Entering
			// Inactive then resets the friend.
			state = State.Inactive;
		}
	}
	
	protected virtual void UpdateDying() {
		if (myDeathSeq.Ready(Timer.deltaTime)) {
			state = State.Inactive;
		}
	}
	
	protected virtual void UpdateInactive() {
	}
	
	/// <summary>
	/// Has a side effect: a dead friend is switched to Dying here.
	/// </summary>
	protected bool CheckIsAlive() {
		bool isAlive = true;
		if (hitPoints <= 0) {
			isAlive = false;
			state = State.Dying;
		}
		return isAlive;
	}
	
	protected bool IsTargetInRange(Target target, float range) {
		// Unity's object test is also false for a destroyed target.
		if (!target) // If target deleted due to teleportation
			return false;
		
		// Compares squared lengths to avoid a square root. For example, range 5 is compared
		// against 25.
		float distance = (target.transform.position - transform.position).sqrMagnitude;
		bool isInRange = false;
		if (distance <= (range * range)) {
			isInRange = true;
		}
		return isInRange;
	}
	
	private void OnEnable () {
		Messenger.Listen(typeof(GameClearMessage), OnGameClear);
	}
	
	private void OnDisable () {
		Messenger.Remove(typeof(GameClearMessage), OnGameClear);
	}
	
	private void OnGameClear(Message message) {
		// Forcing Idle without the handlers lifts the Teleport/Dying damage block and leaves the
		// previous state unchanged. The later Idle-to-Dying change then publishes no
		// FriendLostMessage.
		OverrideState(State.Idle);
		ApplyDamage (10000);
	}
	
	private void OnExitState() {
		switch (myPrevState) {
		case State.Idle: break;
		case State.Follow:
			// Following ends as lost unless the friend is heading into the portal.
			if (myState != State.GetIntoPortal)
				new FriendLostMessage(this);
			break;
		case State.GetIntoPortal:
			if (myState != State.Teleport)
				new FriendLostMessage(this);
			break;
		case State.Teleport: 
			myPortal.SendMessage("Use"); 
			new FriendSavedMessage(this);
			break;
		case State.Dying:
			new FriendDiedMessage(this);
			break;
		case State.Inactive: break;
		}
	}
	
	private void OnEnterState() {
		switch (myState) {
		case State.Idle:
			StopMove();
			if (emoticon) {
				emoticon.state = FriendEmoticon.State.Lost;
			}
			break;
		case State.Follow: 
			// Published every time Follow is entered, including when the friend rejoins after
			// drifting back to Idle.
			new FriendJoinedMessage(this);
			if (emoticon) {
				emoticon.state = FriendEmoticon.State.Safe;
			}
			break;
		case State.GetIntoPortal:
			break;
		case State.Teleport:
			StopMove();
			myController.canRotate = false;
			SendMessage("DidEnterPortal", null, SendMessageOptions.DontRequireReceiver);
			break;
		case State.Dying:
			SendMessage("DidDie", null, SendMessageOptions.DontRequireReceiver);
			break;
		case State.Inactive:
			Reset();
			break;
		}
	}
	
	private void DidDie() {
		StopMove();
		// An upward push of 3 units on the controller's in-air velocity when the friend dies.
		myController.movement.inAirVelocity = Vector3.up*3;
		ShowHealthBar(false);
		// The audio volume is set from the player's SFX preference in Awake, so a zero volume
		// skips the sound.
		if (audio.volume > 0) {
			audio.PlayOneShot(sfxFriendDie);			
		}
	}

	// Debug
	private void OnDrawGizmos() {
		if (state == State.Follow) {
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere(transform.position, maxDistanceToMonster);
		}
		else if (state == State.Idle) {
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(transform.position, sightRange);
		}
	}
	
	private void UpdateHPBar() {
		if (hpBar) {
			// Careful of integer/integer division
			hpBar.value = (hitPoints * 1.0f / myMaxHitPoints);
		}
	}
}
