/*
 * Carries a block type and its energy as a fraction of maxEnergy, and publishes itself as soon as
 * it is built.
 */
using UnityEngine;

public class BoosterEnergyUpdateMessage : Message
{
	public Block.Type blockType;
	public float normalizedValue;
	
	public BoosterEnergyUpdateMessage(Block.Type blockType, float normalizedValue)
	{
		this.blockType = blockType;
		this.normalizedValue = normalizedValue;
		Publish();
	}
}
