/*
 * A singleton pause overlay. Awake registers for button clicks and for pause, clear and game-over
 * messages. Each GamePauseMessage flips the pause state: pausing freezes Time.timeScale, disables
 * GUI layers 0 to 2 and enables the buttons, and unpausing reverses this. Escape and Resume
 * publish a GamePauseMessage rather than toggling directly, so every toggle runs through
 * OnGamePause. Restart and Quit restore time, timer, sound and music before loading another level.
 */
using UnityEngine;
using System.Collections.Generic;

public class PauseScreen : CustomGUIComponent 
{
	public bool pause;
	public Texture2D monsterImage;
	public Texture2D overlayTexture;
	public Rect monsterRect;
	public PauseScreenButton buttonResume;
	public PauseScreenButton buttonRestart;
	public PauseScreenButton buttonHowToPlay;
	public PauseScreenButton buttonQuit;
	private List<PauseScreenButton> buttonList = new List<PauseScreenButton>();
	private bool myEnabled;

	#region Singleton
	private static PauseScreen instance;
	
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

	public static PauseScreen Instance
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
	/// Gates the Escape key; game clear and game over turn it off.
	/// </summary>
	public bool isEnabled {
		get { return myEnabled; }
		set { myEnabled = value; }
	}

	void Init()
	{
		Messenger.Listen(typeof(ButtonClickedMessage), new Messenger.ReceiveMessageDelegate(OnButtonClicked));
		Messenger.Listen(typeof(GamePauseMessage), new Messenger.ReceiveMessageDelegate(OnGamePause));
		Messenger.Listen(typeof(GameClearMessage), new Messenger.ReceiveMessageDelegate(OnGameClear));
		Messenger.Listen(typeof(GameOverMessage), new Messenger.ReceiveMessageDelegate(OnGameOver));
		InitComponents();
	}
	
	void OnDisable()
	{
		Messenger.Remove(typeof(ButtonClickedMessage), new Messenger.ReceiveMessageDelegate(OnButtonClicked));
		Messenger.Remove(typeof(GamePauseMessage), new Messenger.ReceiveMessageDelegate(OnGamePause));
		Messenger.Remove(typeof(GameClearMessage), new Messenger.ReceiveMessageDelegate(OnGameClear));
		Messenger.Remove(typeof(GameOverMessage), new Messenger.ReceiveMessageDelegate(OnGameOver));
	}
	
	void OnGamePause(Message message)
	{
		// The message's contents are not read; each message flips the current state.
		Toggle();
	}

	void OnGameClear(Message message)
	{
		myEnabled = false;
	}

	void OnGameOver(Message message)
	{
		myEnabled = false;
	}
	
	void OnButtonClicked(Message message)
	{
		ButtonClickedMessage _message = (ButtonClickedMessage)message; 
		if (_message.source == buttonResume) {
			// Sends the opposite of the current pause state, so clicking while paused requests an
			// unpause.
			new GamePauseMessage(!pause);
		}
		else if (_message.source == buttonRestart) {
			ExitScreen();
			Application.LoadLevel("LevelTransition");
		}
		else if (_message.source == buttonHowToPlay) {
			new HelpUIShowMessage(3);
			// Hides the pause buttons while the help UI is showing.
			RemovePauseScreen();
		}
		else if (HelpUI.Instance && _message.source == HelpUI.Instance.backButton 
			&& PlayerPrefsManager.HasSeenHowToUseAbility() && PlayerPrefsManager.HasSeenHowToUsePowerUp()) 
		{
			// Reached from the help UI back button only once both the ability and power-up help
			// have been seen; it restores the pause buttons.
			ShowPauseScreen();
		}
		else if (_message.source == buttonQuit) {
			ExitScreen();
			Application.LoadLevel(PlayerPrefsManager.GetCurrLvlSelectionName());
		}
	}

	private void InitComponents()
	{	
		// Only assigned buttons join buttonList, which ShowPauseScreen and RemovePauseScreen
		// iterate.
		if (buttonResume)
			buttonList.Add(buttonResume);
		if (buttonRestart)
			buttonList.Add(buttonRestart);
		if (buttonHowToPlay)
			buttonList.Add(buttonHowToPlay);
		if (buttonQuit)
			buttonList.Add(buttonQuit);
			
		buttonResume.labelText = Localization.GetTranslation("MENU_PAUSE_RESUME");
		buttonRestart.labelText = Localization.GetTranslation("MENU_PAUSE_RESTART");
		buttonHowToPlay.labelText = Localization.GetTranslation("MENU_PAUSE_HOWTOPLAY");
		buttonQuit.labelText = Localization.GetTranslation("MENU_PAUSE_QUIT");
	}
	
	void Start()
	{
		// Draws on GUI layer 3, which Toggle leaves enabled while layers 0 to 2 are turned off.
		GUIManager.Instance.Add(this, 3);
	}
	
	public override void Draw()
	{
		if (!pause) 
			return;
		
		GUI.DrawTexture(rect, overlayTexture);
		GUI.BeginGroup(rect);
		GUI.DrawTexture(monsterRect, monsterImage);
		GUI.EndGroup();
	}
	
	private void Toggle()
	{
		pause = !pause;
		if (pause) {
			GUIManager.Instance.SetLayerEnabled(0, false);
			GUIManager.Instance.SetLayerEnabled(1, false);
			GUIManager.Instance.SetLayerEnabled(2, false);
			
			// A timeScale of 0 freezes scaled time, including WaitForSeconds, while paused.
			Time.timeScale = 0;

			ShowPauseScreen();
		}
		else {

			// Unpausing restores time, hides any open help and the buttons, then re-enables layers
			// 0 to 2.
			Time.timeScale = 1;
			new HelpUIHideMessage();

			RemovePauseScreen();
			GUIManager.Instance.SetLayerEnabled(0, true);
			GUIManager.Instance.SetLayerEnabled(1, true);
			GUIManager.Instance.SetLayerEnabled(2, true);	
		}
	}

	private void ShowPauseScreen()
	{
		foreach(PauseScreenButton button in buttonList)
			button.enabled = true;
	}

	private void RemovePauseScreen()
	{
		foreach(PauseScreenButton button in buttonList)
			button.enabled = false;
	}

	void Update()
	{
		if (!myEnabled)
			return;
	
		if (Input.GetKeyDown(KeyCode.Escape))
			new GamePauseMessage(!pause);
	}

	void ExitScreen()
	{
		// Undoes the time freeze and restores Timer, sound and music state before leaving the
		// level, since timeScale persists across scene loads.
		Time.timeScale = 1;
		Timer.pause = false;
		AudioVolumeSetter.ToggleSound(true);
		BGM.Instance.StopAndDestroy();
	}
}
