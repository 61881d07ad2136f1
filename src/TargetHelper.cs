/*
 * Gathers Target components for one category: the single object tagged Monster, or all objects
 * tagged Friend, Enemy or Building. Each entry is that object's Target component, so an object
 * without one adds null to the list.
 */
using UnityEngine;
using System.Collections.Generic;

public static class TargetHelper
{
	public enum Type {
		Monster, AllFriends, AllEnemies, AllBuildings,
	}
	
	public static List<Target> GetTargets(Type type)
	{
		List<Target> list = new List<Target>();
		
		switch (type) {			
			case Type.Monster:
				// If no object is tagged Monster, monsterObject is null and the next line throws.
				GameObject monsterObject = GameObject.FindWithTag("Monster");
				Target monster = (Target) monsterObject.GetComponent(typeof(Target));
				list.Add(monster);
				break;
			case Type.AllFriends:
				// When nothing has the tag, the result is an empty list.
				foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Friend")) {
					Target t = (Target) obj.GetComponent(typeof(Target));
					list.Add(t);
				}
				break;
			case Type.AllEnemies:
				foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Enemy")) {
					Target t = (Target) obj.GetComponent(typeof(Target));
					list.Add(t);
				}
				break;
			case Type.AllBuildings:
				foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Building")) {
					Target t = (Target) obj.GetComponent(typeof(Target));
					list.Add(t);
				}
				break;
		}
	
		return list;
	}
}
