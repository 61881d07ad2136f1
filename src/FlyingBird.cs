/*
 * A bird that flies horizontally in a sine wave, heading by the sign of its x scale. Once it goes
 * well past the camera view, it jumps back to its start position and waits respawnDelay before
 * flying again. Clicking it spawns smoke, plays a sound if audible and destroys it.
 */
using UnityEngine;

public class FlyingBird : MonoBehaviour
{
	public float flySpeed;
	
	public float respawnDelay;
	
	public float waveDepth;
	public float waveSpeed;
	
	public AudioClip sfxPropExplode;
	
	public GameObject smokePrefab;
	
	private TimedAction myRespawnTimer;

	private Vector3 myDir;
	private Vector3 myStartPos;

	void Awake ()
	{
		myRespawnTimer = new TimedAction (respawnDelay);
		myRespawnTimer.active = false;
	}

	void OnMouseDown ()
	{
		if (smokePrefab) {
			Instantiate (smokePrefab, transform.position, Quaternion.identity);
		}

		Destroy (gameObject);
		
		if (audio.volume > 0) {
			// The prop goes at the end of the frame: the sound plays on an object of its own.
			AudioSource.PlayClipAtPoint (sfxPropExplode, transform.position, audio.volume);
		}
	}

	// Use this for initialization
	void Start ()
	{
		myStartPos = transform.position;

		SendMessage ("Play", null, SendMessageOptions.DontRequireReceiver);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!myRespawnTimer.active) {
			// A negative x scale flies right; otherwise the bird flies left.
			myDir = transform.localScale.x < 0 ? Vector3.right : -Vector3.right;

			transform.Translate (myDir * flySpeed * Timer.deltaTime);
	
			Vector3 p = transform.position;
	
			p.y = myStartPos.y + waveDepth * Mathf.Sin (p.x * waveSpeed);

			transform.position = p;

		
			Vector3 pt = Camera.main.WorldToViewportPoint (transform.position);
		
			// The viewport runs from 0 to 1, so this waits until the bird is half a screen beyond
			// either edge.
			if (pt.x < -0.5f || pt.x > 1.5f) {
				transform.position = myStartPos;
				
				myRespawnTimer.active = true;
			}
		} else {
			if (myRespawnTimer.Ready (Timer.deltaTime)) {
				myRespawnTimer.active = false;
			}
		}
		
	}
}
