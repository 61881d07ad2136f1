/*
 * Runs the main menu scene. The start menu is drawn on GUI layer 1, the profile box on layer 2 and
 * popups on layer 3, all through GUIManager. A handler registered with Messenger in Awake, and
 * removed in OnDisable, receives every ButtonClickedMessage. OnButtonClicked first routes clicks
 * to whichever choice popup myChoicePopupType says is open, then falls through to the menu
 * buttons, which load scenes, quit, or open the profile box or a popup. Show methods disable the
 * layer beneath and add their box; the matching coroutines wait out its animation, re-enable the
 * layer and remove it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenu : CustomGUIComponent
{
	/// <summary>
	/// Records which choice popup is open; it decides how Yes and No clicks are handled and which
	/// layer is re-enabled when the popup closes.
	/// </summary>
	private enum Popup
	{
		None,
		SkipTutorial,
		ConfirmDelete,
		ConfirmQuit,
	}
	
	/// <summary>
	/// Profile box y positions: above the screen where the show animation starts, on screen, and
	/// below the screen where the hide animation ends.
	/// </summary>
	private const float PROFILE_BOX_Y_0 = -900f;
	private const float PROFILE_BOX_Y_1 = 100f;
	private const float PROFILE_BOX_Y_2 = 1400f;

	// Start menu fields
	public Texture2D backgroundImage;
	public GUIAnimatedSprite title;
	public GUIAnimatedSprite clouds;
	public ImageButton buttonContinue;
	public ImageButton buttonNewGame;
	public ImageButton buttonOptions;
	public ImageButton buttonCredits;
	public ImageButton buttonQuit;


	// Profile box fields
	public GUIAnimatedSprite welcomeBackBox;	
	public GUIAnimatedSprite monsterSprite;
	public ImageButton buttonChange;
	public ProfileBox profileBox;
	public ImageButton buttonProfileTxtBase;
	public ErrorPopup errorPopup;
	public ChoicePopup choicePopup;
	public TextLabel txtWelcomeBack;
	public TextLabel txtName;
	public float cloudsMovingSpeed;
	
	// Audio
	public AudioSource bgmMainMenu;
	public AudioClip sfxTitle;
	
	// Misc
	private int myMaxSaveSlots = 8; // IMPORTANT: Must be the same as PlayerPrefsManager
	/// <summary>
	/// Index i holds the name button for save slot i + 1.
	/// </summary>
	private List<ImageButton> myButtonProfileTxt;
	/// <summary>
	/// A 1-based slot number, so it indexes myButtonProfileTxt after subtracting one.
	/// </summary>
	private int mySelectedProfile;
	
	// Popup
	private Popup myChoicePopupType;
	
	// In-game prefabs
	public GameObject[] stageBackgrounds;
	public Material[] skyboxes;
	public Material spaceGroundMat;
	public Material spaceFrontMat;
	
	void Awake()
	{
		// Both handlers are registered in Awake and removed in OnDisable, so they are detached as
		// soon as the menu is disabled.
		Messenger.Listen(typeof(ButtonClickedMessage), OnButtonClicked);
		Messenger.Listen(typeof(EnemySpawnedMessage), OnEnemySpawned);
	}

	void OnDisable()
	{
		Messenger.Remove(typeof(ButtonClickedMessage), OnButtonClicked);
		Messenger.Remove(typeof(EnemySpawnedMessage), OnEnemySpawned);
	}

	void Start()
	{
		InitLocalizedText();
		txtName.text = PlayerPrefsManager.GetPlayerName(PlayerPrefsManager.PlayerIndex);

		// Layer 1 is the main menu, disabled while a popup is open. What is the current player's
		// stays off it when there is none.
		CustomGUIComponent[] menu = { this, clouds, title, buttonContinue, buttonNewGame, buttonOptions, buttonCredits,
			buttonQuit, welcomeBackBox, monsterSprite, txtWelcomeBack, txtName, buttonChange };
		CustomGUIComponent[] player = { buttonContinue, welcomeBackBox, txtWelcomeBack, txtName, buttonChange };
		// With no saved player at PlayerIndex, Continue, the welcome box, both texts and Change
		// are skipped, so layer 1 holds only 8 of the 13 components.
		bool hasPlayer = PlayerPrefsManager.PlayerExists(PlayerPrefsManager.PlayerIndex);
		foreach (CustomGUIComponent c in menu)
			if (hasPlayer || System.Array.IndexOf(player, c) < 0)
				GUIManager.Instance.Add(c, 1);

		// One name button per save slot, stacked below the base one; the profile box draws them.
		myButtonProfileTxt = profileBox.profileButtons;
		for (int i = 0; i < myMaxSaveSlots; ++i)
		{
			// Each copy sits one button height lower: slot index i gets base y + i * height, so
			// with a height of 40 the eighth button is 280 below the base.
			ImageButton button = (ImageButton)Instantiate(buttonProfileTxtBase);
			button.SetPosition(buttonProfileTxtBase.rect.x, buttonProfileTxtBase.rect.y + i * buttonProfileTxtBase.rect.height);
			myButtonProfileTxt.Add(button);
		}
	}

	void OnEnemySpawned(Message message)
	{
		// Enemies can spawn while this scene runs; the changes below keep them from dropping
		// tokens or showing, and unhook any HP bar sensor found in their children.
		EnemySpawnedMessage msg = (EnemySpawnedMessage)message;

		// De-activate some values to make sure they don't interfere
		msg.enemy.dropsToken = false;
		msg.enemy.visible = false;

		HPBarMouseSensor hp = msg.enemy.GetComponentInChildren<HPBarMouseSensor>();
		if (hp)
		{
			hp.hpBar = null;
		}


	}

	void OnButtonClicked(Message message)
	{
		// One of them popups are animating; dun allow the player to do anything
		if (choicePopup.IsAnimating() || errorPopup.IsAnimating() || profileBox.IsAnimating())
			return;

		ButtonClickedMessage msg = (ButtonClickedMessage)message;

		// Popup clicks are handled first; a popup button returns, while any other source breaks
		// out to the menu checks below.
		switch (myChoicePopupType)
		{
			case Popup.SkipTutorial:
				if (msg.source == choicePopup.buttonYes)
				{
					PlayerPrefsManager.skipTutorial = true;
					Application.LoadLevel("EnterName");
					return;
				}
				else if (msg.source == choicePopup.buttonNo)
				{
					PlayerPrefsManager.skipTutorial = false;
					Application.LoadLevel("EnterName");
					return;
				}
				break;
			case Popup.ConfirmDelete:
				// Deleting another slot just closes the popup and the box. Deleting the current
				// player also switches to a remaining save and reloads this scene, so the menu is
				// rebuilt for the new player or for none.
				if (msg.source == choicePopup.buttonYes)
				{
					// Free up the previous name as nothing was chosen
					myButtonProfileTxt[mySelectedProfile - 1].clicked = false;


					// Not current player
					if (mySelectedProfile != (PlayerPrefsManager.PlayerIndex))
					{
						PlayerPrefsManager.DeleteFromPlayerPrefs(mySelectedProfile);
						StartCoroutine(RemoveChoicePopup());
						StartCoroutine(HideProfileBox());
						return;
					}
					else // Current player
					{
						PlayerPrefsManager.DeleteFromPlayerPrefs(mySelectedProfile);

						if (PlayerPrefsManager.PlayerCount == 0)
						{
							// No save file left, so we just reload the main menu
						}
						else
						{
							// Picks the lowest remaining slot: if slot 2 was deleted and slots 3
							// and 5 remain, slot 3 is loaded.
							for (int i = 1; i <= PlayerPrefsManager.MAX_SLOTS; ++i)
							{
								if (PlayerPrefsManager.PlayerExists(i))
								{
									PlayerPrefsManager.LoadFromPlayerPrefs(i);
									break;
								}
							}
						}

						Application.LoadLevel("MainMenu");
						return;
					}
				}
				else if (msg.source == choicePopup.buttonNo)
				{
					StartCoroutine(RemoveChoicePopup());
					return;
				}
				break;
			case Popup.ConfirmQuit:
				if (msg.source == choicePopup.buttonYes)
				{
					Application.Quit();
					return;
				}
				else if (msg.source == choicePopup.buttonNo)
				{
					StartCoroutine(RemoveChoicePopup());
					return;
				}
				break;
		}



		// The tutorial check comes before the count checks, so a player who has not seen the
		// tutorial goes to EnterName even when 8 saves exist.
		if (msg.source == buttonNewGame && !PlayerPrefsManager.HasSeenTutorial())
		{
			PlayerPrefsManager.skipTutorial = false;
			Application.LoadLevel("EnterName");
		}
		else if (msg.source == buttonNewGame && PlayerPrefsManager.PlayerCount < 8)
		{
			Application.LoadLevel("EnterName");
		}
		else if (msg.source == buttonNewGame && PlayerPrefsManager.PlayerCount >= 8)
		{
			ShowNotificationBox(Localization.GetTranslation("MENU_MAIN_SAVE_FULL"));
		}
		else if (msg.source == buttonContinue)
		{
			// Restarts the music if it has stopped before leaving for the level selection scene.
			if (!BGM.Instance.isPlaying)
				BGM.Instance.Play();

			// Continue from where you left off
			Application.LoadLevel(PlayerPrefsManager.GetCurrLvlSelectionName());
		}
		else if (msg.source == buttonOptions)
		{
			Application.LoadLevel("Options");

		}
		else if (msg.source == buttonCredits)
		{
			Application.LoadLevel("Credits");
		}
		else if (msg.source == buttonQuit)
		{
			ShowChoicePopup(Localization.GetTranslation("MENU_MAIN_QUIT"), Popup.ConfirmQuit);
		}
		else if (msg.source == buttonChange)
		{
			ShowProfileBox();
		}
		else if (msg.source == errorPopup.buttonOk)
		{
			StartCoroutine(HideNotificationBox());
		}
		else if (msg.source == profileBox.buttonLoad)
		{
			PlayerPrefsManager.LoadFromPlayerPrefs(mySelectedProfile);
			Application.LoadLevel(PlayerPrefsManager.GetCurrLvlSelectionName());
		}
		else if (msg.source == profileBox.buttonDelete)
		{
			ShowChoicePopup(Localization.GetTranslation("MENU_MAIN_DELETE"), Popup.ConfirmDelete);
		}
		else if (msg.source == profileBox.buttonCancel)
		{
			StartCoroutine(HideProfileBox());
		}
		else if (profileBox.buttonLoad.visible)
		{
			for (int i = 0; i < myButtonProfileTxt.Count; ++i)
			{
				// Restore back to original colour since not all defaults are of that colour
				myButtonProfileTxt[i].textStyle.normal.textColor = buttonProfileTxtBase.textStyle.normal.textColor;



				// Free up the previous name as nothing was chosen
				myButtonProfileTxt[mySelectedProfile - 1].clicked = false;

				if (msg.source == myButtonProfileTxt[i] && PlayerPrefsManager.PlayerExists(i + 1))
				{
					mySelectedProfile = i + 1;
				}
			}


			myButtonProfileTxt[mySelectedProfile - 1].clicked = true;
			myButtonProfileTxt[mySelectedProfile - 1].textStyle.normal.textColor = buttonProfileTxtBase.textStyle.hover.textColor;
		}
	}
	
	void ShowProfileBox()
	{
		// Show profile box
		GUIManager.Instance.SetLayerEnabled(1, false);
		GUIManager.Instance.Add(profileBox, 2);
		
		// The highlight starts on the current player's slot.
		mySelectedProfile = PlayerPrefsManager.PlayerIndex;

		
		// Add names
		int numData;
		for (numData = 0; numData < myMaxSaveSlots; ++numData)
		{
			// Empty slots are labelled and locked; filled slots show the player name, and only the
			// current player's is highlighted and marked clicked.
			if (!PlayerPrefsManager.PlayerExists(numData + 1))
			{
				myButtonProfileTxt[numData].text = Localization.GetTranslation("MENU_PROFILE_EMPTY");

				// Restore back to original colour since not all defaults are of that colour
				myButtonProfileTxt[numData].textStyle.normal.textColor = buttonProfileTxtBase.textStyle.normal.textColor;
				myButtonProfileTxt[numData].isLocked = true;
			}
			else
			{
				myButtonProfileTxt[numData].text = PlayerPrefsManager.GetPlayerName(numData + 1);

				// Restore back to original colour since not all defaults are of that colour
				myButtonProfileTxt[numData].textStyle.normal.textColor = buttonProfileTxtBase.textStyle.normal.textColor;






				myButtonProfileTxt[numData].clicked = false;

				if (mySelectedProfile == numData + 1)
				{
					myButtonProfileTxt[numData].textStyle.normal.textColor = buttonProfileTxtBase.textStyle.hover.textColor;
					myButtonProfileTxt[numData].clicked = true;
				}
			}
		}
		
		// Animate to next position
		Rect boxRect = profileBox.rect;
		// The box is snapped above the screen before the Move, so it slides in from the same place
		// each time.
		boxRect.y = PROFILE_BOX_Y_0;
		profileBox.rect = boxRect;
		Vector2 dest = new Vector2(profileBox.rect.x, PROFILE_BOX_Y_1);
		profileBox.SendMessage("Move", dest);
	}
	
	IEnumerator HideProfileBox()
	{
		// Animate to next position
		Vector2 dest = new Vector2(profileBox.rect.x, PROFILE_BOX_Y_2);
		profileBox.SendMessage("Move", dest);
		// The box stays registered while it slides away; it is removed and layer 1 re-enabled only
		// after its animation time has passed.
		yield return new WaitForSeconds(profileBox.AnimateDuration());
		GUIManager.Instance.Remove(profileBox, 2);
		
		// Hide profile box
		GUIManager.Instance.SetLayerEnabled(1, true);
	}

	void ShowNotificationBox(string text)
	{
		errorPopup.SetText(text);
		errorPopup.Show();
		GUIManager.Instance.SetLayerEnabled(1, false);
		GUIManager.Instance.Add(errorPopup, 3);
	}

	IEnumerator HideNotificationBox()
	{
		errorPopup.Hide();
		yield return new WaitForSeconds(errorPopup.AnimateDuration());
		GUIManager.Instance.SetLayerEnabled(1, true);
		GUIManager.Instance.Remove(errorPopup, 3);
	}

	void ShowChoicePopup(string text, Popup popupType)
	{
		myChoicePopupType = popupType;

		// Quit and skip-tutorial popups sit over the menu, so layer 1 is disabled. The delete
		// confirmation opens over the profile box, so layer 2 is disabled instead, and layer 1
		// stays off from ShowProfileBox.
		switch (myChoicePopupType)
		{
			case Popup.SkipTutorial:
			case Popup.ConfirmQuit:
				GUIManager.Instance.SetLayerEnabled(1, false);
				break;

			case Popup.ConfirmDelete:
				GUIManager.Instance.SetLayerEnabled(2, false);
				break;
		}

		choicePopup.Show();
		choicePopup.SetText(text);
		GUIManager.Instance.Add(choicePopup, 3);
	}

	IEnumerator RemoveChoicePopup()
	{
		// This switch reads myChoicePopupType, so the type is cleared only at the end, after the
		// hide animation has had its time.
		switch (myChoicePopupType)
		{
			case Popup.SkipTutorial:
			case Popup.ConfirmQuit:
				GUIManager.Instance.SetLayerEnabled(1, true);
				break;

			case Popup.ConfirmDelete:
				GUIManager.Instance.SetLayerEnabled(2, true);
				break;
		}

		choicePopup.SetText("");
		choicePopup.Hide();
		yield return new WaitForSeconds(choicePopup.AnimateDuration());
		GUIManager.Instance.Remove(choicePopup, 3);

		myChoicePopupType = Popup.None;
	}

	#region Custom Functions
	/// <summary>
	/// Draws only the background; the other components are drawn by GUIManager from the layers they
	/// were added to.
	/// </summary>
	public override void Draw()
	{
		// Void Screen Background
		if (backgroundImage)
			GUI.DrawTexture(rect, backgroundImage);
	}
	
	/// <summary>
	/// The texts set on each component act as translation keys and are replaced with their
	/// translations; Start calls this before setting the player name.
	/// </summary>
	void InitLocalizedText()
	{
		buttonContinue.text = Localization.GetTranslation(buttonContinue.text);
		buttonNewGame.text = Localization.GetTranslation(buttonNewGame.text);
		buttonOptions.text = Localization.GetTranslation(buttonOptions.text);
		buttonCredits.text = Localization.GetTranslation(buttonCredits.text);
		buttonQuit.text = Localization.GetTranslation(buttonQuit.text);
		buttonChange.text = Localization.GetTranslation(buttonChange.text);
		txtWelcomeBack.text = Localization.GetTranslation(txtWelcomeBack.text);
	}

	#endregion
}
