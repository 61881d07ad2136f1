using UnityEngine;

/// <summary>
/// A pooled token that a converted building or a beaten enemy drops.
/// </summary>
public class Token : MonoBehaviour {
	
	public void Wake(Vector3 worldPosition) {
		transform.position = worldPosition;
		gameObject.active = true;
	}
}
