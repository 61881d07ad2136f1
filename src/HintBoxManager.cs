using UnityEngine;

/// <summary>
/// Makes speech bubbles from bubblePrefab and shows them.
/// </summary>
public class HintBoxManager : MonoBehaviour
{
	public SpeechBubble bubblePrefab;

	#region Singleton
	private static HintBoxManager instance;
	
	private void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
	}

	public static HintBoxManager Instance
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
	/// The bubble is drawn on its prefab's guiLayer and fades out after duration seconds.
	/// </summary>
	public SpeechBubble AddBubble(string text, GameObject source, float duration)
	{
		SpeechBubble bubble = (SpeechBubble)Instantiate(bubblePrefab);
		bubble.text = text;
		bubble.source = source;
		GUIManager.Instance.Add(bubble);
		bubble.StartCoroutine(bubble.Show(duration));
		return bubble;
	}
}
