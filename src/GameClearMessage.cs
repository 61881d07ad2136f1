using UnityEngine;

/// <summary>
/// Published on construction when the level is won.
/// </summary>
public class GameClearMessage : Message {
	public GameClearMessage () {
		Publish();
	}
}
