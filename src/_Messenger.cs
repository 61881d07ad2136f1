/*
 * A publish/subscribe hub keyed by message type. Message subclasses call Publish, which hands the
 * message to Messenger. Messenger calls the listeners registered for the message's exact runtime
 * type in the order they were added. Listeners registered for a base type are not called for
 * derived messages. Listen and Remove throw unless the type derives from Message. The listener
 * table is static, so every caller shares it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class Message {
	
	#region Constructors
	protected Message() {
		
	}
	#endregion

	protected void Publish() {
		Messenger.Publish(this);
	}
}

public static class Messenger {
 	/// <summary>
 	/// Maps each message type to its listeners; a list is created the first time a type is listened
 	/// to and stays even after it empties.
 	/// </summary>
 	private static Dictionary<Type, List<ReceiveMessageDelegate>> messagesAndListeners = new Dictionary<Type, List<ReceiveMessageDelegate>>();

	public delegate void ReceiveMessageDelegate(Message message);

	public static void Listen(Type messageType, ReceiveMessageDelegate messageListener) {
		// IsSubclassOf is false for Message itself, so registering for the base type also throws.
		if ( !messageType.IsSubclassOf( typeof(Message) ) ) {
			throw new Exception(messageType + " is not a subclass of Message.");
		}
		
		if ( !messagesAndListeners.ContainsKey( messageType ) ) {
			messagesAndListeners.Add(messageType, new List<ReceiveMessageDelegate>());
		}
		
		List<ReceiveMessageDelegate> messageListeners = messagesAndListeners[messageType];
		
		// Contains compares delegates by target and method, so adding the same handler twice
		// registers it once.
		if ( !messageListeners.Contains(messageListener) ) {
			messageListeners.Add(messageListener);
		}
	}
	
	public static void Remove(Type messageType, ReceiveMessageDelegate messageListener) {
		if ( !messageType.IsSubclassOf( typeof(Message) ) ) {
			throw new Exception(messageType + " is not a subclass of Message.");
		}
		
		if ( messagesAndListeners.ContainsKey(messageType) ) {
			List<ReceiveMessageDelegate> messageListeners = messagesAndListeners[messageType];
			
			// Removing a handler that was never added, or for a type with no list, does nothing.
			if ( messageListeners.Contains(messageListener) ) {
				messageListeners.Remove(messageListener);
			}
		}	
	}
	
	public static void Publish(Message message) {
		Type messageType	= message.GetType();
		
		// A message type nobody listens to is dropped silently.
		if ( messagesAndListeners.ContainsKey( messageType ) ) {
			// beginCount is used only to detect and log a size change after dispatch.
			int beginCount = messagesAndListeners[messageType].Count;
			// Count is re-read each pass, so listeners added during dispatch also run. A removal
			// shifts later entries down, so the index steps back to reach the next one; the log
			// below reports when the list size changed.
			List<ReceiveMessageDelegate> listeners = messagesAndListeners[messageType];
			for (int i = 0; i < listeners.Count; i++) {
				ReceiveMessageDelegate listener = listeners[i];
				listener(message);
				// The bounds check also covers a listener that removed itself while it was the
				// last entry.
				if (i >= listeners.Count || listeners[i] != listener) {
					i--;
				}
			}
			
			int afterCount = messagesAndListeners[messageType].Count;
			if (beginCount != afterCount) {
				Debug.Log("START COUNT "+beginCount+" afterCount "+afterCount);
			}
		}
	}
}
