/*
 * Takes a free pooled friend of friendType, wakes it at this point's position and announces it
 * with a FriendSpawnedMessage; returns null when none is free.
 */
using UnityEngine;

public class FriendSpawnPoint : MonoBehaviour 
{
	public Friend.Type friendType;
	
	void Start ()
	{
	
	}
	
	public Friend Spawn()
	{
		Friend newFriend = FriendManager.Instance.GetFriendOfType(friendType);
		if (newFriend != null)
		{
			newFriend.Wake(transform.position);
			new FriendSpawnedMessage(newFriend);
		}
		else
			Debug.Log("Cannot find available friend in the object pool.");
		
		return newFriend;	
	}
}
