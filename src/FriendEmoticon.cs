using UnityEngine;

/// <summary>
/// The mood shown over a friend.
/// </summary>
public class FriendEmoticon : MonoBehaviour {
	public enum State { None, Alert, Safe, Lost };
	
	public State state = State.None;
}
