/*
 * Clicking spawns a running man near the house, once GameStartMessage has arrived and at most once
 * per minRepeatTime seconds.
 */
using UnityEngine;

public class StormTheHouse : MonoBehaviour
{
	public GameObject runningManPrefab;
	public float minRepeatTime;
	public AudioClip sfxBuildingPoke;
	
	private bool mySpawnEnabled;
	
	private float myLastClickTime;
	
	/// <summary>
	/// Listens only while enabled; OnDisable removes the same handler.
	/// </summary>
	void OnEnable()
	{
		Messenger.Listen(typeof(GameStartMessage), OnGameStart);
	}
	
	void OnDisable()
	{
		Messenger.Remove(typeof(GameStartMessage), OnGameStart);
	}
	
	void OnGameStart(Message message)
	{
		mySpawnEnabled = true;
	}

	void OnMouseDown()
	{
		if (!mySpawnEnabled) return;

		if (myLastClickTime + minRepeatTime > Time.time) {
			return;
		}

		myLastClickTime = Time.time;

		GameObject go = (GameObject)Instantiate(runningManPrefab);
		go.transform.position = transform.position - Vector3.forward * 0.1f - Vector3.up * 0.2f;

		// Half of the spawned men are sent Flip so they run the other way.
		bool flip = Random.Range(0, 2) == 0;
		
		if (audio.volume > 0) {
			audio.PlayOneShot(sfxBuildingPoke);
		}
		
		if (flip) {
			go.SendMessage("Flip");
		}
	}
}
