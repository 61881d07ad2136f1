/*
 * A message carrying the clicked component; constructing one publishes it at once.
 */
using UnityEngine;

public class ButtonClickedMessage : Message
{
	private UnityEngine.Component _source;
	
	public ButtonClickedMessage(UnityEngine.Component source)
	{
		// Set before Publish so listeners can read the source.
		_source = source;
		
		Publish();
	}
	
	public UnityEngine.Component source
	{
		get
		{
			return _source;
		}
	}
}
