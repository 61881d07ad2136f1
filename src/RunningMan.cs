using UnityEngine;

/// <summary>
/// A figure that runs along its local right with a bob and is destroyed once half a screen outside
/// the view.
/// </summary>
public class RunningMan : MonoBehaviour
{
	public float moveSpeed;
	public GameObject smokePrefab;
	public AudioClip sfxPropExplode;
	
	private float distance;

	void OnMouseDown()
	{
		Instantiate(smokePrefab, transform.position, Quaternion.identity);
		Destroy(gameObject);
		
		if (audio.volume > 0) {
			// The prop goes at the end of the frame: the sound plays on an object of its own.
			AudioSource.PlayClipAtPoint(sfxPropExplode, transform.position, audio.volume);
		}
	}

	// Use this for initialization
	void Start ()
	{
	
	}	
	
	// when a running man flips
	void Flip()
	{
		// Sent by the spawner to make it run the other way.
		transform.RotateAround(transform.position, Vector3.up, 180);
	}
	
	// Update is called once per frame
	void Update ()
	{		
		transform.Translate(Vector3.right * Timer.deltaTime * moveSpeed);
		transform.Translate(Vector3.forward * Timer.deltaTime * 0.5f * Mathf.Sin(distance * 50) );
		
		distance += Timer.deltaTime * moveSpeed;
		
		Vector3 p = Camera.main.WorldToViewportPoint(transform.position);
			
		// running man leaves scene
		if(p.x < -0.5f || p.x > 1.5f)
		{
			Destroy(gameObject);
		}
	}
}
