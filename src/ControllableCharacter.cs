using UnityEngine;

/// <summary>
/// A target that can be steered to a point and stopped.
/// </summary>
public abstract class ControllableCharacter : Target {
	public abstract void StopMove();
	
	public abstract void MoveTo(Vector3 point);
}
