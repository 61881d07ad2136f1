/*
 * Idle behavior for a friend: while it is alive, it switches to following once the monster is
 * within sight range, and otherwise it alternates on a timer between a random step and a pause.
 */
using UnityEngine;

public class FriendWanderer : Friend 
{
	public float wanderInterval = 1.2f;

	TimedAction myWanderTimer;
	bool myIsWandering;

	protected override void UpdateIdle ()
	{

		if (CheckIsAlive()) 
		{
			// monster nearby
			if (IsTargetInRange(myMonster, sightRange)) 
			{				
				state = State.Follow;
				return;
			}
			
			// wander
			if (myWanderTimer.Ready(Timer.deltaTime)) 
			{
				if (myIsWandering) 
				{
					// Range(0,4) gives 0 to 3: 0 steps back and waits half the interval, 1 steps
					// forward and waits a fifth, and 3 steps right and 2 steps left, each waiting
					// the full interval.
					int n = UnityEngine.Random.Range(0,4);
					if (n == 0)
						StartWander(-transform.forward, 0.5f*wanderInterval);
					else if (n == 1)
						StartWander(transform.forward, 0.2f*wanderInterval);
					else if (n == 3)
						StartWander(transform.right, wanderInterval);
					else
						StartWander(-transform.right, wanderInterval);
				}
				else 
				{
					myController.StopMove();
					myWanderTimer.delay = wanderInterval;
				}
				// Flipping the flag on every tick makes moves and stops alternate; since it starts
				// false, the first tick stops.
				myIsWandering = !myIsWandering;
			}
		}
	}

	protected void Start()
	{
		base.Start();
		myWanderTimer = new TimedAction(wanderInterval);
	}

	private void StartWander(Vector3 direction, float delay)
	{
		// The direction is already in world space, taken from the transform's axes.
		Vector3 _wanderVector = direction;
		this.MoveTo(transform.position + _wanderVector);
		myWanderTimer.delay = delay;
	}
}
