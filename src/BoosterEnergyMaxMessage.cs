/*
 * Carries a block type and publishes itself as soon as it is built.
 */
using UnityEngine;

public class BoosterEnergyMaxMessage : Message
{
	public Block.Type blockType;
	
	public BoosterEnergyMaxMessage(Block.Type blockType)
	{
		this.blockType = blockType;
		Publish();
	}
}
