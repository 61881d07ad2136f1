/*
 * Shows queued dialog strings one page at a time, with one button that steps through them.
 * AddDialog queues text and relabels the button, button clicks advance the shared index, and Draw
 * renders the entry at that index. At least one entry must be added before the first Draw.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopUpDialog : CustomGUIComponent {
	
	// Image Objs
	public Texture2D cardBox;
	public Rect textRect;
	public GUIStyle textStyle;
	
	// GUI Buttons
	public ImageButton buttonNext;

    // Data
    private int current;
    private string myText = "";
    private List<string> dialogList = new List<string>();
    /// <summary>
    /// True while a later entry exists; with three entries it holds at indexes 0 and 1.
    /// </summary>
    public bool hasNext
    {
        get
        {
            return current + 1 < dialogList.Count;
        }
    }

    void Awake() {
		Messenger.Listen(typeof(ButtonClickedMessage), OnButtonClicked);
	}
	
	void OnDisable() {
		Messenger.Remove(typeof(ButtonClickedMessage), OnButtonClicked);
	}
	
	void OnButtonClicked(Message message) {
		ButtonClickedMessage msg = (ButtonClickedMessage)message;
		if(msg.source == buttonNext) {
            if (hasNext)
            {
                ++current;
                // Landing on the last entry relabels the button, so the following click takes the
                // else branch and ends the dialog.
                if (current == dialogList.Count - 1)
                {
                    buttonNext.text = "OK";
                }
                
				new DialogClickedMessage(this, current);
			}
            else
            {
                new UserEndDialogMessage(this, true);
            }
		}
	}
	
	// Use this for initialization
	void Start () {
	}
    
	public void AddDialog(string text)
	{
        dialogList.Add(text);
        if (dialogList.Count > 1)
        {
            buttonNext.text = "Next";
        }
	}
	
	public override void Draw () {
		// Draw a portion of this.rect
		Rect r = rect;
		GUI.DrawTexture(r, cardBox);
		GUI.BeginGroup(r, cardBox);
		// Draw our stuffs
        myText = dialogList[current];
		GUI.Label(textRect, myText, textStyle);
		buttonNext.Draw();
		GUI.EndGroup();
	}
}
