/*
 * Keeps one camera object for the puzzle view. The first PuzzleCamera to wake becomes Instance and
 * caches its Camera component for cameraComponent. Any later one destroys its whole object before
 * caching anything.
 */
using UnityEngine;

/// <summary>
/// The camera that shows the puzzle.
/// </summary>
public class PuzzleCamera : MonoBehaviour 
{
	private Camera myCamera;

	#region Singleton
	private static PuzzleCamera instance;
	
	private void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		Init();
	}

	public static PuzzleCamera Instance
	{
		get {
			if (instance == null)
				Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			return instance;
		}
	}
	
	public void OnApplicationQuit()
	{
		instance = null;
	}
	#endregion

	public Camera cameraComponent
	{
		get { return myCamera; }
	}

	void Init()
	{
		myCamera = GetComponent<Camera>();
	}
}
