using UnityEngine;

/// <summary>
/// Publishes on construction, carrying the dialog the user closed.
/// </summary>
public class UserEndDialogMessage : Message { 
	public PopUpDialog dialog;
	public bool ended;
    public UserEndDialogMessage (PopUpDialog dialog, bool ended) { 
		this.dialog = dialog;
		this.ended = ended;
        Publish(); 
    }
}
