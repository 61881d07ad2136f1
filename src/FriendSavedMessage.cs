/*
 * A message carrying the Friend that finished teleporting; its constructor stores the Friend and
 * then calls Publish.
 */
using UnityEngine;

public class FriendSavedMessage : Message { 
	public Friend friend;
    public FriendSavedMessage (Friend friend) { 
		this.friend = friend;
        Publish(); 
    }
}
