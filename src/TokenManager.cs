using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of numberOfTokens copies of tokenPrefab made in Awake, parked inactive under this object.
/// </summary>
public class TokenManager : MonoBehaviour 
{
	public Token tokenPrefab;
	public int numberOfTokens;
	private List<Token> myTokens = new List<Token>();

	#region Singleton
	private static TokenManager instance;
	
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

	public static TokenManager Instance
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
		for (int i = 0; i < numberOfTokens; i++) {
			Token token = (Token)Instantiate(tokenPrefab);
			token.transform.parent = transform;
			token.gameObject.active = false;
			myTokens.Add(token);
		}
	}

	/// <summary>
	/// The first inactive token; null when all are out.
	/// </summary>
	public Token GetToken()
	{
		foreach (Token token in myTokens) {
			if (!token.gameObject.active)
				return token;
		}
		return null;
	}
}
