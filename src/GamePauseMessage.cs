using UnityEngine;

/// <summary>
/// Publishes on construction; every one flips the pause state of its listeners.
/// </summary>
public class GamePauseMessage : Message { 
	public bool pause;
    public GamePauseMessage (bool pause) { 
		this.pause = pause;
        Publish(); 
    }
}
