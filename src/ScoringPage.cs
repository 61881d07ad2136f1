/*
 * Runs the end-of-level scoring screen. The first clear or game-over message picks a win or lose
 * background and sound and invokes Show by name. Show reads the friend counts, derives a
 * percentage score, a grade and a comment, and lays out one icon per friend. It then adds the
 * pieces to GUI layer 3 one at a time with timed waits, hiding gameplay objects along the way.
 * Draw paints the background plus the friend and grade boxes once Show has flagged them, and the
 * final buttons load the next scene, with CanReplay choosing between level selection and the
 * ending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoringPage : CustomGUIComponent {
	
	// Images
	public Texture2D saveFriendBox;
	public Texture2D textBox;
	public Rect gradeStampRect;
	public Rect saveFriendRect;
	public Rect textRect;
	
	// GUI Sprites
	public GUIAnimatedSprite winStamp;
	public GUIAnimatedSprite loseStamp;
	public GUIAnimatedSprite savedIconPrefab;
	public GUIAnimatedSprite ripIconPrefab;
	public GUIAnimatedSprite missIconPrefab;
	
	// GUI Labels
	public TextLabel commentText;
	public TextLabel friendText;
	
	// GUI Buttons
	public ImageButton buttonReplay;
	public ImageButton buttonNext;
	public ImageButton buttonReturn;
	public ImageButton buttonRetry;
	
	// SFX
	public float delayBeforeShowing;
	public AudioClip sfxGameWin;
	public AudioClip sfxGameLose;
	public AudioClip sfxFriendStamp;
	public AudioClip sfxScore;
	public AudioClip sfxGradeStamp;
	public AudioClip sfxApplause;
	
	// Game data
	bool myHasGameEnded = false;
	int mySavedCount; // Number of saved friends
	int myDeathCount; // Number of friends who died
	int myMaxCount; // Number of total friends in this area
	int myScore; // Total show: saved count/ total count
	int myGrade; // Final exam grade
	
	// Render
	Texture2D myGradeStamp;
	bool myDrawFriendBox;
	bool myDrawGradeStamp;
	Texture2D myBackground;
	bool myDidWin;

    private List<GUIAnimatedSprite> myMissIcons = new List<GUIAnimatedSprite>();
    private List<GUIAnimatedSprite> mySavedIcons = new List<GUIAnimatedSprite>();
    private List<GUIAnimatedSprite> myDeathIcons = new List<GUIAnimatedSprite>();

	void OnEnable () {
        // Listeners are registered only when the current environment index is above zero;
        // otherwise this page never reacts to end messages or its buttons.
        if (PlayerPrefsManager.CurrentEnv > 0)
        {
		    Messenger.Listen(typeof(GameClearMessage), OnGameClear);
		    Messenger.Listen(typeof(GameOverMessage), OnGameOver);
            Messenger.Listen(typeof(ButtonClickedMessage), OnButtonClicked);
        }
	}
	void OnDisable () {
        if (PlayerPrefsManager.CurrentEnv > 0)
        {
		    Messenger.Remove(typeof(GameClearMessage), OnGameClear);
		    Messenger.Remove(typeof(GameOverMessage), OnGameOver);
            Messenger.Remove(typeof(ButtonClickedMessage), OnButtonClicked);
        }
	}
    
    void OnButtonClicked(Message message) {
		ButtonClickedMessage msg = (ButtonClickedMessage)message;
		if(msg.source == buttonReplay) {
            Application.LoadLevel("LevelTransition");
		} else if(msg.source == buttonNext) {
            // When CanReplay is false, this marks the last level finished and loads the ending
            // instead of level selection.
            if (CanReplay())
            {
                Application.LoadLevel(PlayerPrefsManager.GetCurrLvlSelectionName());
            }
            else
            {
                PlayerPrefsManager.justFinishedLastLevel = true;
                Application.LoadLevel("Ending1");
            }
		} else if(msg.source == buttonReturn) {
            Application.LoadLevel(PlayerPrefsManager.GetCurrLvlSelectionName());
		} else if(msg.source == buttonRetry) {
            Application.LoadLevel("LevelTransition");
		}
    }
    
	
	void OnGameClear(Message message) {
		if(myHasGameEnded == false) {
			myHasGameEnded = true;
			myDidWin = true;
			myBackground = (Texture2D)Resources.Load("menu_scoring_bg_win", typeof(Texture2D));
			// Play success sfx
			if(audio.volume > 0.0f) {
				audio.PlayOneShot(sfxGameWin);
			}
			SendMessage("Show");
		}
	}
	
	void OnGameOver(Message message) {
		if(myHasGameEnded == false) {
			myHasGameEnded = true;
			myDidWin = false;
			myBackground = (Texture2D)Resources.Load("menu_scoring_bg_lose", typeof(Texture2D));
			// Play failure sfx
			if(audio.volume > 0.0f) {
				audio.PlayOneShot(sfxGameLose);
			}
			SendMessage("Show");
		}
	}
	// Use this for initialization
	void Start () {
		myDidWin = false;
		myDrawFriendBox = false;
		friendText.text = Localization.GetTranslation("COMMON_FRIENDS_SAVED");
		buttonReplay.text = Localization.GetTranslation("MENU_BTN_REPLAY");
		buttonNext.text = Localization.GetTranslation("MENU_BTN_NEXT_MISSION");
		buttonReturn.text = Localization.GetTranslation("MENU_BTN_RETURN");
		buttonRetry.text = Localization.GetTranslation("MENU_BTN_RETRY");
	}
	
	// This method is called when the scoring page is shown
	// Reveal things one by one
	IEnumerator Show() {
		audio.Play();
		yield return new WaitForSeconds(1.1f);
		FriendsSavedCounter fsc = (FriendsSavedCounter)FindObjectOfType(typeof(FriendsSavedCounter));
		mySavedCount = fsc.savedCount;
		myDeathCount = fsc.deathCount;
		myMaxCount = fsc.maxCount;
		// Percentage of friends saved, truncated: 3 of 4 gives 75, and 2 of 3 gives 66.
		myScore = (int)((((float)mySavedCount)*100.0f) / ((float)myMaxCount));
		
		// If you've failed
		if(!myDidWin) {
			// Grades run from 0 (best) to 4. A loss gives 3, or 4 with nobody saved. A win maps
			// the score by strict thresholds, so 75 gives 1, 76 gives 0 and exactly 25 gives 3.
			if(mySavedCount == 0) myGrade = 4;
			else myGrade = 3;
		} else {
			// Otherwise compute your final grade based on score
			if(myScore > 75) myGrade = 0;
			else if(myScore > 50) myGrade = 1;
			else if(myScore > 25) myGrade = 2;
			else myGrade = 3;
		}
		DecideCommentText();
        
        // Decide how to display the friends!
        float x = savedIconPrefab.rect.x - 25;
        float y = savedIconPrefab.rect.y - 25;
        const int maxCountInRow = 4;
        for (int i = 0; i < myMaxCount; ++i)
        {
            GUIAnimatedSprite anim = (GUIAnimatedSprite)Instantiate(missIconPrefab);
            myMissIcons.Add(anim);
			anim.SetPosition(x, y);

            // Compute the coordinates that the next icon should follow
            x += anim.rect.width - 25;
            // Move to the next animation row
            if (i % maxCountInRow == maxCountInRow - 1)
            {
                // After indexes 3, 7, 11 and so on, the next icon starts a new row at the left
                // edge.
                y += anim.rect.height - 30;
                x = savedIconPrefab.rect.x - 25;
            }
        }

        // Saved icons cover the first slots in order, which relies on the saved count not
        // exceeding the total.
        for (int i = 0; i < mySavedCount; ++i)
        {
            GUIAnimatedSprite anim = (GUIAnimatedSprite)Instantiate(savedIconPrefab);
            mySavedIcons.Add(anim);
            GUIAnimatedSprite missedIcon = myMissIcons[i];
            anim.SetPosition(missedIcon.rect.x, missedIcon.rect.y);
        }

        for (int i = 0; i < myDeathCount; ++i)
        {
            GUIAnimatedSprite anim = (GUIAnimatedSprite)Instantiate(ripIconPrefab);
            myDeathIcons.Add(anim);
            // Death icons fill slots from the last one backward, shifted 25 left and 40 up; with 6
            // friends and 2 deaths they sit over slots 5 and 4.
            GUIAnimatedSprite missedIcon = myMissIcons[myMissIcons.Count - i - 1];
            anim.SetPosition(missedIcon.rect.x - 25, missedIcon.rect.y - 40);
        }
        
		// The page itself is added only after the configured delay, then moved to the origin and
		// its layer enabled.
		yield return new WaitForSeconds(delayBeforeShowing);
		Add(this);
		SendMessage("Move", new Vector2(0.0f, 0.0f));
        GUIManager.Instance.SetLayerEnabled(3, true);

		yield return new WaitForSeconds(1.1f);
		if(myDidWin) Add(winStamp);
		else Add(loseStamp);
		// Hide all monster/friend onscreen
		GameObject monster = GameObject.FindWithTag("Monster");
		// Objects tagged Monster, Friend, Enemy or Portal are deactivated so they no longer show
		// behind the results.
		if(monster) monster.SetActiveRecursively(false);
		GameObject[] friends = GameObject.FindGameObjectsWithTag("Friend");
		foreach(GameObject g in friends) {
			if(g) g.SetActiveRecursively(false);
		}
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject g in enemies) {
			if(g) g.SetActiveRecursively(false);
		}
		GameObject[] monsterHouses = GameObject.FindGameObjectsWithTag("Portal");
		foreach(GameObject g in monsterHouses) {
			if(g) g.SetActiveRecursively(false);
		}
		
		yield return new WaitForSeconds(0.5f);
		myDrawFriendBox = true;
		Add(friendText);
		yield return new WaitForSeconds(0.7f);

		// Show the missed icons
        foreach (GUIAnimatedSprite g in myMissIcons)
        {
			// Each icon appears 0.1 seconds after the previous one; saved icons also play the
			// stamp sound, and death icons start their animation.
			Add(g);
			yield return new WaitForSeconds(0.1f);
		}
		// Show the saved icons
        foreach (GUIAnimatedSprite g in mySavedIcons)
        {
			Add(g);
			yield return new WaitForSeconds(0.1f);
			if(audio.volume > 0.0f) {
				audio.PlayOneShot(sfxFriendStamp);
			}
		}
		// Show the funeral for the died (play that funeral music)
        foreach (GUIAnimatedSprite g in myDeathIcons)
        {
			Add(g);
			g.Play();
			yield return new WaitForSeconds(0.1f);
		}
		// Show the comment text
		yield return new WaitForSeconds(0.4f);
		Add(commentText);
		// Show the final grade
		yield return new WaitForSeconds(0.5f);
		// From this frame on, Draw paints the grade stamp chosen by DecideCommentText.
		myDrawGradeStamp = true;
		if(audio.volume > 0.0f) {
			audio.PlayOneShot(sfxGradeStamp);
        }
		// Applause plays only for the top grade, and only when the audio source volume is above
		// zero.
		if(myGrade == 0 && audio.volume > 0.0f) {
			audio.PlayOneShot(sfxApplause);
        }
		// Show the buttons
		yield return new WaitForSeconds(0.5f);
        if (myDidWin)
        {
            if (CanReplay())
            {
			    Add(buttonReplay);
            }
            else
            {
                // On the last level before the ending, the replay button is left out and the next
                // button is relabeled, because that button leads to the ending.
                buttonNext.text = "Continue";
            }
            Add(buttonNext);
        }
        else
        {
            Add(buttonReturn);
            Add(buttonRetry);
        }
	}

    /// <summary>
    /// Returns false only when environment 3, level 4 and an unseen ending all hold; any other
    /// combination, such as level 3 of environment 3, returns true.
    /// </summary>
    bool CanReplay()
    {
        bool truth = true;
        truth &= PlayerPrefsManager.CurrentEnv == 3;
        truth &= PlayerPrefsManager.CurrentLevel == 4;
        truth &= !PlayerPrefsManager.HasSeenEnding();
        return !truth;
    }

	// Add a component to GUIManager, at the scoring layer
	void Add(CustomGUIComponent c) {
		GUIManager.Instance.Add(c, 3);
	}
	
	/// <summary>
	/// Expects myBackground to be loaded, which happens only in the end-message handlers before
	/// Show runs.
	/// </summary>
	public override void Draw() {
		// Draw background texture
		GUI.DrawTexture(rect, myBackground);
		
		// Draw save friends box
		if(myDrawFriendBox) {
			GUI.DrawTexture(saveFriendRect, saveFriendBox);
			GUI.DrawTexture(textRect, textBox);
		}
		// Draw grade stamp box
		if(myDrawGradeStamp) {
			GUI.DrawTexture(gradeStampRect, myGradeStamp);
		}
	}
	
	// Decide what comment text should show
	void DecideCommentText() {
		// Builds a key such as SCORING_B_2 from the grade letter plus a variation, and loads the
		// matching stamp texture.
		string key = "SCORING_";
		if(!myDidWin) {
			// A loss with nobody saved uses F and any other loss uses D, matching grades 4 and 3
			// from Show.
			if(mySavedCount <= 0) {
				key += "F";
				myGradeStamp = (Texture2D)Resources.Load("menu_scoring_grade_F", typeof(Texture2D));
			} else {
				key += "D";
				myGradeStamp = (Texture2D)Resources.Load("menu_scoring_grade_d", typeof(Texture2D));
			}
		} else {
			switch(myGrade) {
			case 0: {
					key += "A";
					myGradeStamp = (Texture2D)Resources.Load("menu_scoring_grade_a", typeof(Texture2D));
				} break;
			case 1: {
					key += "B";
					myGradeStamp = (Texture2D)Resources.Load("menu_scoring_grade_b", typeof(Texture2D));
				} break;
			case 2: {
					key += "C";
					myGradeStamp = (Texture2D)Resources.Load("menu_scoring_grade_c", typeof(Texture2D));
				} break;
			case 3: {
					key += "D";
					myGradeStamp = (Texture2D)Resources.Load("menu_scoring_grade_d", typeof(Texture2D));
				} break;
			default:
				break;
			}
		}
		
		// Add a variation number to the comment message
		key += "_" + Random.Range(1, 4).ToString();
		commentText.text = Localization.GetTranslation(key);
	}
}
