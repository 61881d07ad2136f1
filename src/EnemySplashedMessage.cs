using UnityEngine;

/// <summary>
/// Published on construction, carrying the wreck that hit the ground.
/// </summary>
public class EnemySplashedMessage : Message {
	public GameObject source;
	public EnemySplashedMessage (GameObject source) {
		this.source = source;
		Publish();
	}
}
