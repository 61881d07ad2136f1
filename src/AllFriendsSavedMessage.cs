/*
 * A message with no fields whose constructor calls Publish, so constructing it sends it.
 */
using UnityEngine;

public class AllFriendsSavedMessage : Message { 
    public AllFriendsSavedMessage () {
        Publish(); 
    }
}
