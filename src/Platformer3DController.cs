using UnityEngine;

/// <summary>
/// Walks its CharacterController along movement.direction after Move until StopMove; direction
/// alone only sets the facing.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class Platformer3DController : MonoBehaviour {
	[System.Serializable]
	public class Movement {
		public float speed = 3.0f;
		public float gravity = 20.0f;
		[HideInInspector]
		public Vector3 direction;
		// Set for a hop or a knock back; gravity pulls it down until the character lands.
		[HideInInspector]
		public Vector3 inAirVelocity;
	}
	
	public Movement movement = new Movement();
	public bool canRotate = true;
	
	private CharacterController myCharacterController;
	private bool myIsMoving;
	private bool myCanRotate;
	
	public void Move(Vector3 direction) {
		movement.direction = direction;
		myIsMoving = true;
	}
	
	public void StopMove() {
		myIsMoving = false;
	}
	
	public void Reset() {
		myIsMoving = false;
		movement.direction = Vector3.zero;
		movement.inAirVelocity = Vector3.zero;
		canRotate = myCanRotate;
	}
	
	void Awake() {
		myCharacterController = GetComponent<CharacterController>();
		myCanRotate = canRotate;
	}
	
	void Update() {
		Vector3 velocity = Vector3.zero;
		if (myIsMoving) {
			velocity = movement.direction * movement.speed;
		}
		
		if (movement.inAirVelocity != Vector3.zero) {
			movement.inAirVelocity += Vector3.down * movement.gravity * Timer.deltaTime;
			velocity += movement.inAirVelocity;
		}
		
		myCharacterController.Move(velocity * Timer.deltaTime);
		
		// Landing counts only on the way down, so the frame of a jump off the ground keeps it.
		if (movement.inAirVelocity.y < 0 && myCharacterController.isGrounded) {
			movement.inAirVelocity = Vector3.zero;
		}
		
		Vector3 facing = movement.direction;
		facing.y = 0;
		if (canRotate && facing != Vector3.zero) {
			transform.rotation = Quaternion.LookRotation(facing);
		}
	}
}
