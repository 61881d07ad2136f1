/*
 * A message carrying the Friend that stopped following or left the portal; its constructor calls
 * Publish.
 */
using UnityEngine;

public class FriendLostMessage : Message { 
	public Friend friend;
    public FriendLostMessage (Friend friend) { 
		this.friend = friend;
        Publish(); 
    }
}
