/*
 * Clicking replaces the object with a flying cow prefab in its own rotation, plus smoke at the
 * same spot.
 */
using UnityEngine;

public class StormTheCow : MonoBehaviour
{	
	public GameObject flyingCowPrefab;
	public GameObject smokePrefab;
	
	void OnMouseDown()
	{
		Instantiate(flyingCowPrefab, transform.position, flyingCowPrefab.transform.rotation);

		Instantiate(smokePrefab, transform.position, Quaternion.identity);
		Destroy(gameObject);
	}

	// Use this for initialization
	void Start ()
	{
	
	}
}
