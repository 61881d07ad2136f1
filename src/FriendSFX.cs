using UnityEngine;
using System.Collections;

public class FriendSFX : MonoBehaviour {
	public AudioClip sfxBattlePortal;
	public AudioClip[] sfxFriends = new AudioClip[5];
	
	private void Start () {
		// Friend says something when joining
		int randomIndex = Random.Range(0, sfxFriends.Length);
		// Empty clip slots are skipped, and nothing plays when the source is muted.
		if (sfxFriends[randomIndex] && audio.volume > 0) {
			audio.PlayOneShot(sfxFriends[randomIndex]);
		}
	}
	
	// We want this to be syncanized with Friend.DidEnterPortal
	private IEnumerator DidEnterPortal() {
		if (sfxBattlePortal && audio.volume > 0) {
			audio.PlayOneShot(sfxBattlePortal);
		}
		// Waits one frame before the voice line, which goes through FriendManager rather than this
		// object's audio source.
		yield return 0; // Wait a frame or just next Start()
		
		// Friend says something when it enters battle portal
		int randomIndex = Random.Range(0, sfxFriends.Length);
		if (sfxFriends[randomIndex]) {
			FriendManager.Instance.PlayAudioOneShot(sfxFriends[randomIndex]);
		}
	}
}
