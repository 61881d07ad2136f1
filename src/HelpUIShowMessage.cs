using UnityEngine;

/// <summary>
/// Publishes on construction, carrying the help page to show.
/// </summary>
public class HelpUIShowMessage : Message { 
	public int page;
    public HelpUIShowMessage (int page) { 
		this.page = page;
        Publish(); 
    }
}
