/*
 * Shows one help page with a back button on GUI layer 3, driven by messages. A show message
 * chooses the page and adds the component. A hide message, or the back button's own click, removes
 * it.
 */
using UnityEngine;

/// <summary>
/// Help pages: HelpUIShowMessage shows the page it names on layer 3; HelpUIHideMessage or a click
/// of backButton hides it.
/// </summary>
public class HelpUI : CustomGUIComponent
{
	public Texture2D[] pages;
	public ImageButton backButton;

	/// <summary>
	/// The index into pages, set by the latest show message and read by each Draw.
	/// </summary>
	private int myPage;

	#region Singleton
	private static HelpUI instance;
	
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

	public static HelpUI Instance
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

	void Init()
	{
		Messenger.Listen(typeof(HelpUIShowMessage), OnHelpUIShow);
		Messenger.Listen(typeof(HelpUIHideMessage), OnHelpUIHide);
		Messenger.Listen(typeof(ButtonClickedMessage), OnButtonClicked);
	}

	void OnDisable()
	{
		Messenger.Remove(typeof(HelpUIShowMessage), OnHelpUIShow);
		Messenger.Remove(typeof(HelpUIHideMessage), OnHelpUIHide);
		Messenger.Remove(typeof(ButtonClickedMessage), OnButtonClicked);
	}

	void OnHelpUIShow(Message message)
	{
		// GUIManager.Add ignores a component already on the layer, so showing again while visible
		// only switches the page.
		myPage = ((HelpUIShowMessage)message).page;
		// Layer 3 stays enabled while the pause screen turns layers 0 to 2 off.
		GUIManager.Instance.Add(this, 3);
	}

	void OnHelpUIHide(Message message)
	{
		Hide();
	}

	void OnButtonClicked(Message message)
	{
		// Every button publishes the same message, so only clicks from backButton hide the page.
		if (((ButtonClickedMessage)message).source == backButton)
			Hide();
	}

	void Hide()
	{
		GUIManager.Instance.Remove(this, 3);
	}

	public override void Draw()
	{
		GUI.DrawTexture(rect, pages[myPage]);
		// The back button is drawn from here, not on its own layer. Its click arrives through this
		// Draw: ImageButton publishes ButtonClickedMessage, which reaches OnButtonClicked and
		// calls Hide.
		backButton.Draw();
	}
}
