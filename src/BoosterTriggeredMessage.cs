/*
 * A message carrying a block type, published as soon as it is constructed.
 */
using UnityEngine;

public class BoosterTriggeredMessage : Message
{
	public Block.Type type;
	
	public BoosterTriggeredMessage(Block.Type type)
	{
		this.type = type;
		
		Publish();
	}
}
