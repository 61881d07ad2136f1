/*
 * A message carrying the Friend that started following; its constructor stores the Friend and then
 * calls Publish.
 */
using UnityEngine;

public class FriendJoinedMessage : Message { 
	public Friend friend;
    public FriendJoinedMessage (Friend friend) { 
		this.friend = friend;
        Publish(); 
    }
}
