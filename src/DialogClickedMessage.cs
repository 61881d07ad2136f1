using UnityEngine;

/// <summary>
/// Publishes on construction, carrying the dialog and the index of the page it turned to.
/// </summary>
public class DialogClickedMessage : Message { 
	public PopUpDialog dialog;
	public int index;
    public DialogClickedMessage (PopUpDialog dialog, int index) { 
		this.dialog = dialog;
		this.index = index;
        Publish(); 
    }
}
