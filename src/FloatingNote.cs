using UnityEngine;
using System.Collections;

/// <summary>
/// A note that drifts up in a sine wave, vanishes after a random lifetime, and bursts into smoke
/// when clicked.
/// </summary>
public class FloatingNote : MonoBehaviour
{
	public GameObject smokePrefab;
	public AudioClip sfxPropExplode;
	
	public float floatingSpeed = 0.5f;
	
	public float minLifeTime = 3.0f;
	public float maxLifeTime = 5.0f;
	
	public float waveDepth = 0.5f;
	public float waveSpeed = 1;
	
	private Vector3 myOriginalPosition;
	private float myTime;
	
	void OnMouseDown()
	{
		Instantiate(smokePrefab, transform.position, Quaternion.identity);
		Destroy(gameObject);
		
		// The sound is only played when the source is not muted, mirroring the other clickable
		// props.
		if (audio.volume > 0) {
			// The prop goes at the end of the frame: the sound plays on an object of its own.
			AudioSource.PlayClipAtPoint(sfxPropExplode, transform.position, audio.volume);
		}
	}
	
	// Use this for initialization
	IEnumerator Start ()
	{
		myOriginalPosition = transform.position;
		
		// A random phase start keeps notes spawned together from swaying in step.
		myTime = Random.Range(0f, 5f);
		
		// Lifetime is between minLifeTime and maxLifeTime, for example 3 to 5 seconds by default.
		float delay = Random.Range(minLifeTime, maxLifeTime);
		
		yield return new WaitForSeconds(delay);
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
		myTime += Timer.deltaTime;
		
		// the flying note always flys up
		// and to left and right
		
		Vector3 p = transform.position;
		
		// Only x is rebuilt from the original position, so y keeps the upward drift accumulated by
		// Translate.
		p.x = myOriginalPosition.x + waveDepth * Mathf.Sin(myTime * waveSpeed);
		
		transform.position = p;
		
		transform.Translate(transform.up * floatingSpeed * Timer.deltaTime);
	}
}
