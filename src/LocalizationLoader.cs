/* Usage: 
YOU CAN NOT HAVE TWO IDENTICAL KEYS, THEY WILL NOT BE ADDED.

value and key on each line, for example: key=contents\n

"prompt_text=Do you really want to do this?";
*/

using UnityEngine;



using System.Collections;
using System.Collections.Generic;

public class LocalizationLoader:MonoBehaviour {

	private static LocalizationLoader instance;

	public TextAsset asset;
	
	private bool myDone = false;
	
	// we want to amortize the work over multiple frames
	private int myCounter = 0;
	public int splitLines = 5;
	
	// make this object a singleton
	void Awake() {
		// A second loader destroys its whole GameObject, so the first loader keeps the lookup and
		// the second one's asset is never read.
		if (instance != null) {
			Destroy(base.gameObject);
		} else {
			instance = this;
			Init();
			}
	}
	
	public static LocalizationLoader Instance {
		get {
			if (instance == null) {
				Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			}
			return instance;
		}
	}
	
	// this is necessary as it seem like we are holding onto the reference and Unity is complaining that we are, 
	// leaking...  ho well
	public void OnApplicationQuit() {
		instance = null;
	}
	
	public bool isDone {
		get {
			return myDone;
		}
	}
	
	void Init() {
	}
	
	/// <summary>
	/// Runs as a coroutine. isDone stays false until every line has been added.
	/// </summary>
	private IEnumerator Start() {
		string contents = asset.text;

		// make sure that newlines are consistent, since Mac's have different line returns
		contents = contents.Replace("\r\n", "\n");
		
		// split the lines apart
		string[] splitLines = contents.Split("\n"[0]);
		myCounter = 0;
		for (int i = 0; i < splitLines.Length; i++) {
			string line = splitLines[i];

			// find the equal sign
			int indexOfEquals = line.IndexOf("=");
			if (indexOfEquals < 0) {
				continue;
			}

			// key is whatever before the equal sign
			string key = line.Substring(0, indexOfEquals).Trim();
			
			// content is anything after the equal sign - trim removes /n and /t from the ends
			string content = line.Substring(indexOfEquals + 1, line.Length - indexOfEquals - 1).Trim();

			// have to replace the weird escaped newline thing with an actual newline ascii
			content = content.Replace("\\n", "\n");

			// do the actual loading 
			Localization.AddTranslation(key, content);

			// figure out if we want to wait for another frame
			if (this.splitLines > 0 && (++myCounter == this.splitLines)) {
				myCounter = 0;
				yield return 0;
			}
		}
		
		myDone = true;
		
		yield break;
	}
	
}
