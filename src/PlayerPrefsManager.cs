using UnityEngine;

/// <summary>
/// Save slots 1 to MAX_SLOTS over PlayerPrefs. Keys:
///   CurrentPlayer                         the current slot (int)
///   Player{n}_Name                        the player's name (string); a slot exists when this key does
///   Player{n}_Env                         the environment played (int): 0 the prologue, 1 to 3
///   Player{n}_Level                       the level played in it (int): 1 to 4
///   Player{n}_Completion_{env}_{level}    percent of the level completed (float), env 0 to 2 and
///                                         level 0 to 3 counted from 0 (Env 1 Level 1 is _0_0)
///   Player{n}_SeenTutorial, Player{n}_SeenAbility, Player{n}_SeenPowerUp, Player{n}_SeenEnding
///                                         1 once seen (int)
///   VolumeSfx                             sound volume, 0 to 1 (float), 1 unless saved
/// </summary>
public static class PlayerPrefsManager
{
	public const int MAX_SLOTS = 8;
	private const int ENV_COUNT = 3;
	private const int LEVELS_PER_ENV = 4;

	public static bool skipTutorial;
	public static bool justFinishedLastLevel;

	private static int myPlayerIndex;
	private static bool myInitialized;

	public static void Init()
	{
		if (myInitialized)
			return;

		myInitialized = true;
		LoadFromPlayerPrefs(PlayerPrefs.GetInt("CurrentPlayer", 1));
	}

	public static int PlayerIndex
	{
		get { return myPlayerIndex; }
	}

	public static int PlayerCount
	{
		get {
			int count = 0;
			for (int i = 1; i <= MAX_SLOTS; ++i)
			{
				if (PlayerExists(i))
					++count;
			}
			return count;
		}
	}

	public static float VolumeSfx
	{
		get { return PlayerPrefs.GetFloat("VolumeSfx", 1f); }
	}

	public static int CurrentEnv
	{
		get { return PlayerPrefs.GetInt(Key(myPlayerIndex, "Env"), 0); }
	}

	public static int CurrentLevel
	{
		get { return PlayerPrefs.GetInt(Key(myPlayerIndex, "Level"), 1); }
	}

	public static bool PlayerExists(int slot)
	{
		return PlayerPrefs.HasKey(Key(slot, "Name"));
	}

	public static string GetPlayerName(int slot)
	{
		return PlayerPrefs.GetString(Key(slot, "Name"));
	}

	public static void LoadFromPlayerPrefs(int slot)
	{
		myPlayerIndex = slot;
		PlayerPrefs.SetInt("CurrentPlayer", slot);
	}

	public static void DeleteFromPlayerPrefs(int slot)
	{
		PlayerPrefs.DeleteKey(Key(slot, "Name"));
		PlayerPrefs.DeleteKey(Key(slot, "Env"));
		PlayerPrefs.DeleteKey(Key(slot, "Level"));
		PlayerPrefs.DeleteKey(Key(slot, "SeenTutorial"));
		PlayerPrefs.DeleteKey(Key(slot, "SeenAbility"));
		PlayerPrefs.DeleteKey(Key(slot, "SeenPowerUp"));
		PlayerPrefs.DeleteKey(Key(slot, "SeenEnding"));
		for (int env = 0; env < ENV_COUNT; ++env)
		{
			for (int level = 0; level < LEVELS_PER_ENV; ++level)
				PlayerPrefs.DeleteKey(Key(slot, "Completion_" + env + "_" + level));
		}
	}

	/// <summary>
	/// env and level count from 0: env 0 is CurrentEnv 1.
	/// </summary>
	public static float GetLevelCompletion(int env, int level)
	{
		return PlayerPrefs.GetFloat(Key(myPlayerIndex, "Completion_" + env + "_" + level), 0f);
	}

	/// <summary>
	/// The mean of the environment's level completions.
	/// </summary>
	public static float GetTotalCompletion(int env)
	{
		float total = 0f;
		for (int level = 0; level < LEVELS_PER_ENV; ++level)
			total += GetLevelCompletion(env, level);
		return total / LEVELS_PER_ENV;
	}

	public static bool HasSeenTutorial()
	{
		return PlayerPrefs.GetInt(Key(myPlayerIndex, "SeenTutorial"), 0) == 1;
	}

	public static bool HasSeenHowToUseAbility()
	{
		return PlayerPrefs.GetInt(Key(myPlayerIndex, "SeenAbility"), 0) == 1;
	}

	public static bool HasSeenHowToUsePowerUp()
	{
		return PlayerPrefs.GetInt(Key(myPlayerIndex, "SeenPowerUp"), 0) == 1;
	}

	public static bool HasSeenEnding()
	{
		return PlayerPrefs.GetInt(Key(myPlayerIndex, "SeenEnding"), 0) == 1;
	}

	/// <summary>
	/// "LevelSelection1" to "LevelSelection3"; the prologue has none of its own and uses the first.
	/// </summary>
	public static string GetCurrLvlSelectionName()
	{
		return "LevelSelection" + Mathf.Max(CurrentEnv, 1);
	}

	/// <summary>
	/// "Tutorial" for the prologue, else "Level{env}-{level}", e.g. "Level1-2".
	/// </summary>
	public static string GetCurrLevelName()
	{
		if (CurrentEnv == 0)
			return "Tutorial";
		return "Level" + CurrentEnv + "-" + CurrentLevel;
	}

	private static string Key(int slot, string name)
	{
		return "Player" + slot + "_" + name;
	}
}
