using UnityEngine;

/// <summary>
/// Published on construction each time a token is dropped.
/// </summary>
public class TokenDroppedMessage : Message {
	public TokenDroppedMessage () {
		Publish();
	}
}
