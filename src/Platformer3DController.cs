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
		// A hop or a knock back; gravity pulls it down until the character lands.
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
		// Gravity builds up in inAirVelocity every frame; landing clears it.
		movement.inAirVelocity += Vector3.down * movement.gravity * Timer.deltaTime;
		
		Vector3 walk = Vector3.zero;
		if (myIsMoving) {
			walk = movement.direction * movement.speed;
		}
		Vector3 air = movement.inAirVelocity;
		
		// Across first, then up or down, so that touching the ground never reads as running into
		// a wall.
		myCharacterController.Move(new Vector3(walk.x + air.x, walk.y, walk.z + air.z) * Timer.deltaTime);
		myCharacterController.Move(Vector3.up * air.y * Timer.deltaTime);
		if (myCharacterController.isGrounded) {
			movement.inAirVelocity = Vector3.zero;
		}
		
		Vector3 facing = movement.direction;
		facing.y = 0;
		if (canRotate && facing != Vector3.zero) {
			transform.rotation = Quaternion.LookRotation(facing);
		}
	}
}
