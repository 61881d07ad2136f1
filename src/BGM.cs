using UnityEngine;

/// <summary>
/// Background music that lives across scene loads: a copy in the next scene destroys itself, so
/// the music goes on until StopAndDestroy.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class BGM : MonoBehaviour
{
	public enum State
	{
		Default,
		BoosterAttack,
	}

	public AudioClip defaultClip;
	public AudioClip boosterAttackClip;

	private State myState;

	#region Singleton
	private static BGM instance;
	
	private void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public static BGM Instance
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
	/// Setting the state plays its clip from the start.
	/// </summary>
	public State state
	{
		get { return myState; }
		set {
			myState = value;
			Play();
		}
	}

	public bool isPlaying
	{
		get { return audio.isPlaying; }
	}

	public void Play()
	{
		audio.clip = (myState == State.BoosterAttack) ? boosterAttackClip : defaultClip;
		audio.Play();
	}

	public void StopAndDestroy()
	{
		audio.Stop();
		Destroy(gameObject);
	}
}
