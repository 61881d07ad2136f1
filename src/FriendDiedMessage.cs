/*
 * A message carrying the Friend that finished dying; its constructor stores the Friend and then
 * calls Publish.
 */
using UnityEngine;

public class FriendDiedMessage : Message { 
	public Friend friend;
    public FriendDiedMessage (Friend friend) { 
		this.friend = friend;
        Publish(); 
    }
}
