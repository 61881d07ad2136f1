using UnityEngine;

/// <summary>
/// Asks every child that has a Play method to start it when the scene starts.
/// </summary>
public class AnimateProps : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// does not produce errors if any of the animation controllers does not have a method named Play
		BroadcastMessage ("Play", null, SendMessageOptions.DontRequireReceiver);
	}
}
