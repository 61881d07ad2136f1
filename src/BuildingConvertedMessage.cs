/*
 * A message carrying the converted Building, published as soon as it is constructed.
 */
using UnityEngine;

public class BuildingConvertedMessage : Message
{
	public Building obj;
	
	public BuildingConvertedMessage(Building building)
	{
		obj = building;
		
		Publish();
	}
}
