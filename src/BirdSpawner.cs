/*
 * Every spawnDelay seconds, spawns a random bird prefab at this position, maxSpawn times in all.
 */
using UnityEngine;
using System.Collections;

public class BirdSpawner : MonoBehaviour
{
	public FlyingBird[] birdPrefabs;
	public float spawnDelay = 5.0f;
	public int maxSpawn = 100;
	private int myCount;

	// Use this for initialization
	IEnumerator Start ()
	{
		// The count is incremented after the compare, so with maxSpawn 3 the loop runs for counts
		// 0, 1 and 2, giving three birds.
		while (myCount++ < maxSpawn) {
			yield return new WaitForSeconds (spawnDelay);

			int index = Random.Range (0, birdPrefabs.Length);
			
			Instantiate (birdPrefabs[index], transform.position, birdPrefabs[index].transform.rotation);
		}
	}
}
