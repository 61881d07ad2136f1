using UnityEngine;

/// <summary>
/// Published on construction, carrying the enemy that was killed.
/// </summary>
public class EnemyKilledMessage : Message {
	public Enemy source;
	public EnemyKilledMessage (Enemy source) {
		this.source = source;
		Publish();
	}
}
