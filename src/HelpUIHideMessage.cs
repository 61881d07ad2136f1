using UnityEngine;

/// <summary>
/// Publishes on construction.
/// </summary>
public class HelpUIHideMessage : Message { 
    public HelpUIHideMessage () { 
        Publish(); 
    }
}
