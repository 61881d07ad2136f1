using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of friends made in Awake: numberOfFriends[i] copies of friendPrefabs[i], parked
/// inactive under this object until a spawn point wakes one.
/// </summary>
public class FriendManager : MonoBehaviour 
{
	public Friend[] friendPrefabs;
	public int[] numberOfFriends;
	private List<Friend> myFriends = new List<Friend>();

	#region Singleton
	private static FriendManager instance;
	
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

	public static FriendManager Instance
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

	public int numberOfFriendsInstantiated
	{
		get { return myFriends.Count; }
	}

	void Init()
	{
		if (audio)
			audio.volume = PlayerPrefsManager.VolumeSfx;
		
		for (int i = 0; i < friendPrefabs.Length; i++) {
			for (int j = 0; j < numberOfFriends[i]; j++) {
				Friend friend = (Friend)Instantiate(friendPrefabs[i]);
				friend.transform.parent = transform;
				// The index spaces the friends out around the monster when they follow it.
				friend.index = myFriends.Count;
				friend.Reset();
				myFriends.Add(friend);
			}
		}
	}

	/// <summary>
	/// The first inactive friend of that type, any type for Friend.Type.Anything; null when all
	/// are out.
	/// </summary>
	public Friend GetFriendOfType(Friend.Type type)
	{
		foreach (Friend friend in myFriends) {
			if (!friend.gameObject.active && (type == Friend.Type.Anything || friend.type == type))
				return friend;
		}
		return null;
	}

	public void PlayAudioOneShot(AudioClip clip)
	{
		if (audio.volume > 0)
			audio.PlayOneShot(clip);
	}
}
