/*
 * Walks the object back and forth: it moves a random distance between minDistance and maxDistance,
 * turns 180 degrees, pauses for stayTime, then walks again. Movement is along local axes, so the
 * turn is what reverses direction.
 */
using UnityEngine;

public class MoveLeftRight : MonoBehaviour
{
	private enum State
	{
		GoLeft,
		GoRight,
		Stay
	}

	private State state;
	private State prevState;

	/// <summary>
	/// distance counts the units walked in the current leg; distanceToChange is that leg's random
	/// length.
	/// </summary>
	private float distance;
	private float distanceToChange;
	private float lastTime;
	private float defaultYPosition;
	
	public float jumpHeight = 0.5f;
	public float moveSpeed = 1.0f;
	
	public float minDistance = 2.0f;
	public float maxDistance = 3.0f;
	public float stayTime = 2.0f;
	
	void Start()
	{
		distanceToChange = Random.Range(minDistance, maxDistance);
		
		state = State.GoRight;
		
		defaultYPosition = transform.position.y;
	}
	
	void Update()
	{
		switch(state)
		{
		case State.GoLeft:
			transform.Translate(Vector3.right * Timer.deltaTime * moveSpeed);
			// Sideways wobble along local forward, tied to the distance walked rather than to
			// time.
			transform.Translate(Vector3.forward * Timer.deltaTime * 0.5f * Mathf.Sin(distance * 50) );
			
			distance += Timer.deltaTime * moveSpeed;
			
			// With moveSpeed 1 and a leg of 2.5, this fires after about 2.5 seconds.
			if(distance > distanceToChange)
			{
				prevState = State.GoLeft;
				
				state = State.Stay;
				
				lastTime = Time.time;
				
				distance = 0;
				distanceToChange = Random.Range(minDistance, maxDistance);
				
				transform.RotateAround(transform.position, Vector3.up, 180);
				
				Vector3 p = transform.position;
				// Restores the starting height at each turn.
				p.y = defaultYPosition;
				transform.position = p;
			}
			break;
		case State.GoRight:
			transform.Translate(Vector3.right * Timer.deltaTime * moveSpeed);
			transform.Translate(Vector3.forward * Timer.deltaTime * 0.5f * Mathf.Sin(distance * 50) );
			
			distance += Timer.deltaTime * moveSpeed;
			
			if(distance > distanceToChange)
			{
				prevState = State.GoRight;
				
				state = State.Stay;
					
				lastTime = Time.time;

				distance = 0;
				distanceToChange = Random.Range(minDistance, maxDistance);
				
				transform.RotateAround(transform.position, Vector3.up, 180);
				
				Vector3 p = transform.position;
				p.y = defaultYPosition;
				transform.position = p;
			}
			break;
		case State.Stay:
			if(Time.time > lastTime + stayTime)
			{
				// Leaves Stay heading the opposite way from the leg just finished.
				state = prevState == State.GoRight ? State.GoLeft : State.GoRight;
			}
			break;
		}
	}
}
