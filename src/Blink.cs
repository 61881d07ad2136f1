using UnityEngine;

/// <summary>
/// Turns its renderer on and off every blinkInterval seconds between StartBlink and StopBlink.
/// </summary>
public class Blink : MonoBehaviour {
	public float blinkInterval = 0.1f;
	
	private bool myIsBlinking;
	private TimedAction myBlinkTimer;
	
	public void StartBlink() {
		myBlinkTimer.Reset(blinkInterval);
		myIsBlinking = true;
	}
	
	public void StopBlink() {
		myIsBlinking = false;
		renderer.enabled = true;
	}
	
	void Awake() {
		myBlinkTimer = new TimedAction(blinkInterval);
	}
	
	void Update() {
		if (myIsBlinking && myBlinkTimer.Ready(Timer.deltaTime)) {
			renderer.enabled = !renderer.enabled;
		}
	}
}
