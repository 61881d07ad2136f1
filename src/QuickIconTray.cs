/*
 * Holds the pause and sound icons as a GUI layer-2 component. It joins that layer once startup
 * pausing ends and the pause screen is enabled, and leaves it when the game is cleared or over.
 * Pause clicks go out as a GamePauseMessage, and the tray flips the pause icon's state only when
 * that message comes back; sound clicks toggle audio directly. Tooltip texts are localized once in
 * Start and swapped as each icon's state flips.
 */
using UnityEngine;
using System.Collections;

public class QuickIconTray : CustomGUIComponent {
	// Icons
	public QuickIcon iconPause;
	public QuickIcon iconSound;
	
	// Tooltips
	string myTooltipPause;
	string myTooltipResume;
	string myTooltipSoundOn;
	string myTooltipSoundOff;

	void Awake () {
		Messenger.Listen(typeof(ButtonClickedMessage), OnButtonClicked);
		Messenger.Listen(typeof(GamePauseMessage), OnGamePause);

		Messenger.Listen(typeof(GameClearMessage), OnGameClear);
		Messenger.Listen(typeof(GameOverMessage), OnGameOver);
	}
	void OnDisable() {
		Messenger.Remove(typeof(ButtonClickedMessage), OnButtonClicked);
		Messenger.Remove(typeof(GamePauseMessage), OnGamePause);

		Messenger.Remove(typeof(GameClearMessage), OnGameClear);
		Messenger.Remove(typeof(GameOverMessage), OnGameOver);
	}
	
	void OnGameClear(Message message) {
		GUIManager.Instance.Remove(this, 2);
	}

	void OnGameOver(Message message) {
		GUIManager.Instance.Remove(this, 2);
	}

	void OnGamePause(Message message) {
        iconPause.disabled = !iconPause.disabled;
        iconPause.tooltipText = (!iconPause.disabled) ? myTooltipPause : myTooltipResume;
	}
    
    void OnButtonClicked(Message message) {

        // While the pause icon shows as disabled, clicks on either icon are ignored.
        if(iconPause.disabled)
        {
            return;
        }
		ButtonClickedMessage msg = (ButtonClickedMessage)message;
		if(msg.source == iconPause) {
			// The icon is enabled at this point, so this sends true; OnGamePause then marks it
			// disabled and switches its tooltip to the resume text.
			new GamePauseMessage(!iconPause.disabled);
		} else if(msg.source == iconSound) {
			iconSound.disabled = !iconSound.disabled;
			iconSound.tooltipText = (!iconSound.disabled) ? myTooltipSoundOn : myTooltipSoundOff;
			if(iconSound.disabled) {
				AudioVolumeSetter.ToggleSound(false);
			} else {
				AudioVolumeSetter.ToggleSound(true);
			}
		}
    }
	
	IEnumerator Start () {
		// Initialize text data
		InitLocalizedText();
		// Wait until the game is no longer paused
		while(Timer.pause) {
			yield return new WaitForSeconds(1.0f);
		}
		while(!PauseScreen.Instance.isEnabled) {
			yield return 0;
		}
		GUIManager.Instance.Add(this, 2);
    }
	
	public override void Draw() {
		// Draw container
		Rect r = rect;
		GUI.BeginGroup(r);

		// Draw icons, if any
		if(iconPause) {
			iconPause.Draw();
		}
		if(iconSound) {
			iconSound.Draw();
		}
		GUI.EndGroup();
	}
	
	void InitLocalizedText() {
		string temp = Localization.GetTranslation("ICON_TOOLTIP_PAUSE");
		myTooltipPause = temp;
		iconPause.tooltipText = temp;
		myTooltipResume = Localization.GetTranslation("ICON_TOOLTIP_RESUME");

		temp = Localization.GetTranslation("ICON_TOOLTIP_SOUNDON");
		myTooltipSoundOn = temp;
		iconSound.tooltipText = temp;
		myTooltipSoundOff = Localization.GetTranslation("ICON_TOOLTIP_SOUNDOFF");
	}
}
