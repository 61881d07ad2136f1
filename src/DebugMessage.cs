/*
 * Text message published to Messenger listeners the moment it is constructed.
 */
using UnityEngine;

public class DebugMessage : Message {
	
	#region Accesors
	public string text;
	#endregion
	
	#region Constructors
	public DebugMessage(string text) {
		this.text = text;
		this.Publish();
	}
	#endregion
	
}
