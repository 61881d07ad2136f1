using UnityEngine;
using System.Collections;

/// <summary>
/// Starts the level once the transition screen lets the timer run, and clears it when enough
/// friends are saved.
/// </summary>
public class MainGame : MonoBehaviour 
{
	private bool myFinishedObjectiveDisplay;
	private bool myCleared;

	#region Singleton
	private static MainGame instance;
	
	private void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
	}

	public static MainGame Instance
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

	/// <summary>
	/// The objective is the row of friend icons, shown from the start of the game; the counter
	/// then slides it down.
	/// </summary>
	public bool finishedObjectiveDisplay
	{
		get { return myFinishedObjectiveDisplay; }
	}

	void OnEnable()
	{
		Messenger.Listen(typeof(AllFriendsSavedMessage), new Messenger.ReceiveMessageDelegate(OnAllFriendsSaved));
	}

	void OnDisable()
	{
		Messenger.Remove(typeof(AllFriendsSavedMessage), new Messenger.ReceiveMessageDelegate(OnAllFriendsSaved));
	}

	// The clear follows in the next Update, once the friend whose save ended the level is out of
	// the way: published at once, it would reach that friend before it leaves the scene.
	void OnAllFriendsSaved(Message message)
	{
		myCleared = true;
	}

	void Update()
	{
		if (myCleared)
		{
			myCleared = false;
			new GameClearMessage();
		}
	}

	IEnumerator Start()
	{
		// A level loads under the transition screen with the timer paused; play starts when the
		// player leaves that screen.
		while (Timer.pause)
			yield return 0;

		new GameStartMessage();
		myFinishedObjectiveDisplay = true;
		// Levels without a pause screen (Instance logs its absence) simply cannot be paused.
		if (PauseScreen.Instance)
			PauseScreen.Instance.isEnabled = true;
	}
}
