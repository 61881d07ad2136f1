/*
 * Forwards trigger enter and exit events to parent objects as OnChildTriggerEnter and
 * OnChildTriggerExit. This happens only when the other collider's exact type is
 * CharacterController.
 */
using UnityEngine;

public class BuildingCollisionHandler : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if (other.GetType() == typeof(CharacterController)) {
			SendMessageUpwards("OnChildTriggerEnter", other);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.GetType() == typeof(CharacterController)) {
			SendMessageUpwards("OnChildTriggerExit", other);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
	}
}
