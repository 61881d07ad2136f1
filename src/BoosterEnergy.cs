/*
 * Collects energy per block type, clamped to maxEnergy, and publishes the level as a fraction plus
 * a message when it is full. Add does nothing once full. Overflow is saved as excess so that
 * ResetWithExcess starts the next charge from it.
 */
using UnityEngine;

public class BoosterEnergy : MonoBehaviour
{
	public Block.Type blockType;
	
	public int maxEnergy;
	public int energyPerBlock;
	public bool locked;
	
	private int myEnergy = 0;
	private int myExcess = 0;
	
	public int energy
	{
		get
		{
			return myEnergy;
		}
		set
		{
			myEnergy = Mathf.Clamp(value, 0, maxEnergy);
		}
	}
	
	public void Add(int numberOfBlocks)
	{
		if(energy < maxEnergy)
		{
			int change = numberOfBlocks * energyPerBlock;
			
			// excess is important to carry on the energy collected 
			// while another one is busy!
			if (energy + change > maxEnergy)
			{
				// E.g. energy 80, max 100, 3 blocks × 10 gives excess 10, and energy is clamped to
				// 100.
				myExcess = (energy + change) - maxEnergy;
			}
			
			energy += change;
			
			float normalizedValue = Mathf.Clamp01(energy / (float)maxEnergy);
			new BoosterEnergyUpdateMessage(blockType, normalizedValue);
			
			if (energy >= maxEnergy)
			{
				new BoosterEnergyMaxMessage(blockType);
			}
		}
	}
	
	public void ResetToZero()
	{
		energy = 0;
		new BoosterEnergyUpdateMessage(blockType, 0);
	}
	
	public void ResetWithExcess()
	{
		// The setter clamps this value too, so excess above maxEnergy still counts as full.
		energy = myExcess;
		myExcess = 0;
		float normalizedValue = energy / (float)maxEnergy;
		new BoosterEnergyUpdateMessage(blockType, normalizedValue);
		if (energy >= maxEnergy)
		{
			new BoosterEnergyMaxMessage(blockType);
		}
	}
}
