/*
 * Carries a spawned friend and publishes itself as soon as it is constructed.
 */
using UnityEngine;

public class FriendSpawnedMessage : Message 
{
	public Friend friend;
	
	public FriendSpawnedMessage(Friend friend)
	{
		this.friend = friend;
	
		Publish();
	}
}
