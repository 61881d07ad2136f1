/*
 * Multiplies the playback speed of the default animation clip's state by animationSpeedModifier
 * once at startup.
 */
using UnityEngine;

public class AdjustDefaultAnimationSpeed : MonoBehaviour
{
	
	public float animationSpeedModifier;
		
	// Use this for initialization
	void Start ()
	{
		foreach (AnimationState state in animation) {
			if (state.clip == animation.clip	) {
				state.speed *= animationSpeedModifier;
				break;
			}
		}
	}
}
