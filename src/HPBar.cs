using UnityEngine;

/// <summary>
/// Health shown over a target: value is the share of hit points left, from 0 to 1.
/// </summary>
public class HPBar : MonoBehaviour {
	public float value = 1f;
	public bool show;
}
