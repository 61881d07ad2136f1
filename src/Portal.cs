using UnityEngine;

/// <summary>
/// The monster's house: a following friend that walks into its trigger heads inside.
/// </summary>
public class Portal : MonoBehaviour {
	
	// Sent by a friend as it finishes teleporting.
	void Use() {
		if (audio && audio.volume > 0) {
			audio.Play();
		}
	}
	
	void OnTriggerEnter(Collider other) {
		Friend friend = other.GetComponent<Friend>();
		if (friend && friend.state == Friend.State.Follow) {
			friend.state = Friend.State.GetIntoPortal;
		}
	}
}
