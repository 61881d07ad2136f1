using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of enemies made in Awake: numberOfEnemies[i] copies of enemyPrefabs[i], parked inactive
/// under this object; killed enemies come back here.
/// </summary>
public class EnemyManager : MonoBehaviour 
{
	public Enemy[] enemyPrefabs;
	public int[] numberOfEnemies;
	private List<Enemy> myEnemies = new List<Enemy>();

	#region Singleton
	private static EnemyManager instance;
	
	private void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		Init();
	}

	public static EnemyManager Instance
	{
		get {
			if (instance == null)
				Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			return instance;
		}
	}
	
	public void OnApplicationQuit()
	{
		instance = null;
	}
	#endregion

	void Init()
	{
		for (int i = 0; i < enemyPrefabs.Length; i++) {
			for (int j = 0; j < numberOfEnemies[i]; j++) {
				Enemy enemy = (Enemy)Instantiate(enemyPrefabs[i]);
				enemy.transform.parent = transform;
				enemy.Reset();
				myEnemies.Add(enemy);
			}
		}
	}

	/// <summary>
	/// The first inactive enemy of that type, any type for Enemy.Type.Anything; null when all are
	/// out.
	/// </summary>
	public Enemy GetEnemyOfType(Enemy.Type type)
	{
		foreach (Enemy enemy in myEnemies) {
			if (!enemy.IsActive() && (type == Enemy.Type.Anything || enemy.type == type))
				return enemy;
		}
		return null;
	}
}
