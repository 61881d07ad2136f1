/*
 * Clicking spawns a random musical note prefab at the tree and plays one of three sing clips at
 * half volume.
 */
using UnityEngine;

public class StormTheTree : MonoBehaviour
{
	public GameObject[] musicalNotes;
	private float myLastClickTime;
	
	public float minRepeatClickTime = 0.5f;
	
	public AudioClip[] sfxPropTreeSing = new AudioClip[3];
		
	void OnMouseDown()
	{
		// Example: with 0.5, a click at 10.0 is taken and one at 10.3 is ignored.
		if (myLastClickTime + minRepeatClickTime > Time.time) {
			return;
		}
		
		myLastClickTime = Time.time;
		
		int index = Random.Range (0, musicalNotes.Length);
		GameObject prefab = musicalNotes [index];
		
		Instantiate (prefab, transform.position, prefab.transform.rotation);
		
		int noteIndex = Random.Range (0, 3);
		
		if (audio.volume > 0) {
			audio.PlayOneShot (sfxPropTreeSing[noteIndex], 0.5f);
		}
	}
}
