using UnityEngine;

/// <summary>
/// Published on construction when the level is lost.
/// </summary>
public class GameOverMessage : Message {
	public GameOverMessage () {
		Publish();
	}
}
