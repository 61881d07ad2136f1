/*
 * Shows a background image for the current environment with a speech bubble that types its
 * localized text one letter at a time. When typing ends, the skip button becomes a continue
 * button. Letters come slowly by default and fast while the mouse is held or after one skip press.
 * A second press runs Exit, which fades out and loads the next scene. For environment 3, level 4,
 * when environments 0 and 1 and levels 0–2 of environment 2 are not all fully completed, a
 * trapped-friends scene is shown instead, and Exit returns to level selection.
 */
using UnityEngine;
using System.Collections;

public class Cutscene : CustomGUIComponent
{
	public Texture2D black1x1;
	/// <summary>
	/// Indexed by env - 1 in the normal path; the trapped branch always uses index 1.
	/// </summary>
	public SpeechBubble[] bubblePrefabs = new SpeechBubble[3];
	public float typeLetterSlowDelay = 1.2f;
	public float typeLetterFastDelay = 0.2f;
	
	public ImageButton buttonSkip;
	
	private Texture2D myBackground;
	
	private bool myFinished = false;
	
	private bool myPressed;
	private bool mySkip;
	
	// true when the trapped friends cutscene is shown; Exit then returns to the level selection instead of the level transition
	private bool myLastLevelAndLocked = false;
	
	/// <summary>
	/// Bubble rectangles indexed by env - 1; the fourth entry serves the trapped branch, where env
	/// is set to 4.
	/// </summary>
	private Rect[] RECTS = new Rect[] {
		new Rect(879, 156, 651, 290),
		new Rect(368, 283, 768, 263),
		new Rect(879, 914, 651, 262),
		new Rect(365, 330, 960, 300),
	};
	
	private void OnEnable()
	{
		Messenger.Listen(typeof(ButtonClickedMessage), OnButtonClicked);
	}
	
	private void OnDisable()
	{
		Messenger.Remove(typeof(ButtonClickedMessage), OnButtonClicked);
	}
	
	/// <summary>
	/// The first skip press only speeds up typing. Because typing also sets mySkip when it ends, a
	/// press after the text is done exits straight away.
	/// </summary>
	private void OnButtonClicked(Message message)
	{
		ButtonClickedMessage messageClass = (ButtonClickedMessage)message;
		
		if (messageClass.source == buttonSkip)
		{
			if (!mySkip)
			{
				mySkip = true;
			}
			else
			{
				SendMessage("Exit");
			}
		}
	}
	
	private IEnumerator Start ()
	{
		buttonSkip.text = Localization.GetTranslation("MENU_BTN_SKIP"); // Skip
		
		int env = PlayerPrefsManager.CurrentEnv;
		string path = "cutscene_";
		string locId = "CUTSCENE_";
		
		// de Fort prison cutscene
		if(env == 3 && PlayerPrefsManager.CurrentLevel == 4) 
		{
			// Any of these five completions below 100 counts as locked and selects the trapped
			// scene.
			if(!(PlayerPrefsManager.GetTotalCompletion(0) >= 100f 
			   && PlayerPrefsManager.GetTotalCompletion(1) >= 100f 
			   && PlayerPrefsManager.GetLevelCompletion(2,0) >= 100f 
			   && PlayerPrefsManager.GetLevelCompletion(2,1) >= 100f 
			   && PlayerPrefsManager.GetLevelCompletion(2,2) >= 100f))
			{
				myLastLevelAndLocked = true;
				path += "trapfriends";
				locId += "TRAPPED";
				// Setting env to 4 makes RECTS[env-1] pick the fourth rectangle.
				env = 4;
				HintBoxManager.Instance.bubblePrefab = bubblePrefabs[1];
			
				myBackground = (Texture2D) Resources.Load(path, typeof(Texture2D));
				FitToScreen();
				
				GUIManager.Instance.Add(this);
				
				SpeechBubble speechBubble = HintBoxManager.Instance.AddBubble("", gameObject, 600);
				speechBubble.rect = RECTS[env-1];
		
				//-------------------------------
				
				//row control up left and down so it is on the background for the borders
				float ScreenOffset = GUIX.ScreenStartX;	
				
				if (!Application.isEditor) //Aspecter Fit for others
				{
					// Offset = (height × aspect − width) / 2. E.g. with default 2000×1000 on a
					// 16:9 display: 1000 × 1.778 = 1778, so the offset is −(2000 − 1778)/2 = −111,
					// which moves the button 111 units right.
					ScreenOffset = -(GUIX.DefaultScreenWidth - (GUIX.DefaultScreenHeight * ((float)Screen.currentResolution.width / (float)Screen.currentResolution.height))) * 0.5f;
				}
				
				// Keeps the button 25 units from the right and bottom edges of the background.
				buttonSkip._rect.x = rect.width - ScreenOffset - buttonSkip.rect.width - 25f;
				buttonSkip._rect.y = GUIX.DefaultScreenHeight - buttonSkip.rect.height - 25;
				
				GUIManager.Instance.Add(buttonSkip, 1);
				
				string text = Localization.GetTranslation(locId);

				// Each letter waits before it is added, and the delay is chosen again for every
				// letter, so pressing partway speeds up only the rest.
				for (int i = 0; i < text.Length; i++)
				{
					if (myPressed || mySkip)
					{
						yield return new WaitForSeconds(typeLetterFastDelay);
					}
					else
					{
						yield return new WaitForSeconds(typeLetterSlowDelay);
					}
					speechBubble.text += text[i];
				}
				
				myFinished = true;
				mySkip = true;
				
				buttonSkip.text = Localization.GetTranslation("MENU_BTN_CONTINUE"); // Continue
				
				// Ends here so the normal environment path below doesn't also run.
				yield break;
			}
		}

		// Out-of-range values fall back to 1, so env - 1 stays within the first three entries of
		// bubblePrefabs and RECTS.
		if (env < 1 || env > 3)
		{
			env = 1;
		}
		
		path += env;
		locId += env;
		
		HintBoxManager.Instance.bubblePrefab = bubblePrefabs[env-1];
		
		myBackground = (Texture2D) Resources.Load(path, typeof(Texture2D));

		FitToScreen();
		
		GUIManager.Instance.Add(this);
		
		SpeechBubble SBubble = HintBoxManager.Instance.AddBubble("", gameObject, 600);
		SBubble.rect = RECTS[env-1];

		//-------------------------------
		
					//row control up left and down so it is on the background for the borders
		float ScreenOffset2 = GUIX.ScreenStartX;	
	
		if (!Application.isEditor) //Aspecter Fit for others
		{
			ScreenOffset2 = -(GUIX.DefaultScreenWidth - (GUIX.DefaultScreenHeight * ((float)Screen.currentResolution.width / (float)Screen.currentResolution.height))) * 0.5f;
		}
	
		buttonSkip._rect.x = rect.width - ScreenOffset2 - buttonSkip.rect.width  - 25f;
		buttonSkip._rect.y = GUIX.DefaultScreenHeight - buttonSkip.rect.height     - 25;
		
		GUIManager.Instance.Add(buttonSkip, 1);
		
		//------------------------------
		
		string text2 = Localization.GetTranslation(locId);

		for (int i = 0; i < text2.Length; i++)
		{
			if (myPressed || mySkip)
			{
				yield return new WaitForSeconds(typeLetterFastDelay);
			}
			else
			{
				yield return new WaitForSeconds(typeLetterSlowDelay);
			}
			SBubble.text += text2[i];
		}

		myFinished = true;
		mySkip = true;
		
		buttonSkip.text = Localization.GetTranslation("MENU_BTN_CONTINUE"); // Continue
	}
	
	private void FitToScreen()
	{
		// The ratio is truncated to one decimal: 17 matches 16:9, 16 matches 16:10, 13 matches 4:3.
		// Other ratios keep the current size; both branches use a 2:1 background.
		int screenRatio = (int) (GUIX.ScreenRatio * 10);
		
		if (screenRatio == 16 || screenRatio == 17)
		{
			_rect.width = GUIX.DefaultScreenWidth;
			_rect.height = _rect.width * 0.5f;
		}
		else if (screenRatio == 13)
		{
			_rect.width = (GUIX.DefaultScreenHeight * 4f) / 3f;
			_rect.height = _rect.width * 0.5f;
		}
		
		// Centers the sized rect on screen; for other ratios it keeps the current size.
		rect = GUIManager.GetCenterRectForDimension(rect.width, rect.height);
	}
	
	public override void Draw()
	{
		// The black fill goes first, so any area the background doesn't cover shows as bars.
		GUI.DrawTexture(GUIX.fullScreenRect, black1x1);
		GUI.DrawTexture(rect, myBackground);
	}
	
	private IEnumerator Exit()
    {
        Camera.main.SendMessage("FadeOut", 1f);
		// Waits 1.5 seconds, longer than the 1-second fade passed to FadeOut, before changing
		// scene.
		yield return new WaitForSeconds(1.5f);
		
		if(myLastLevelAndLocked)
			Application.LoadLevel(PlayerPrefsManager.GetCurrLvlSelectionName());
		else
        	Application.LoadLevel("LevelTransition");
	}
	
	private void Update()
	{
		// Held-mouse tracking only matters while text is still typing.
		if (!myFinished)
		{
			if (Input.GetMouseButtonDown(0))
			{
				myPressed = true;
			}
			if (Input.GetMouseButtonUp(0))
			{
				myPressed = false;
			}
		}
	}
}
