/*
 * Initializes PlayerPrefsManager in Awake and keeps one static instance, destroying any later
 * copy. The first instance then calls Init, which destroys its own GameObject as well.
 */
using UnityEngine;

public class QuitHandler : MonoBehaviour
{
	private static QuitHandler instance;
	
	void Awake()
	{
		PlayerPrefsManager.Init();
		
		if(instance != null)
		{
			Destroy(this.gameObject);
			return;
		}
		
		instance = this;
		Init();
	}
	
	public static QuitHandler Instance
	{
	    get
	    {
	        if (instance == null)
	        {
	            Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
	        }
	        return instance;
	    }
	}
	
	private void Init()
	{
	    Destroy(this.gameObject);
	}
}
