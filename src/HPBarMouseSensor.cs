using UnityEngine;

/// <summary>
/// Points at the health bar that the mouse over this object is meant to reveal.
/// </summary>
public class HPBarMouseSensor : MonoBehaviour {
	public HPBar hpBar;
}
