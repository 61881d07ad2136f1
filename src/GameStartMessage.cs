using UnityEngine;

/// <summary>
/// Published on construction when play begins.
/// </summary>
public class GameStartMessage : Message {
	public GameStartMessage () {
		Publish();
	}
}
