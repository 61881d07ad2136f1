/*
 * Holds game-wide constants in nested static classes: asset path strings, game state and mode
 * enums, and puzzle, screen and stage numbers. It also has three computed properties. dataPath
 * appends "GameData" to applicationDataPath through PathHelper.PathCombine, which picks the
 * separator by platform. applicationDataPath keeps only the tail of Unity's Application.dataPath,
 * and timeStamp wraps Time.time in brackets.
 */
using UnityEngine;

public class Global {
	/// <summary>
	/// Static but neither const nor readonly, so any code can reassign this value at runtime and
	/// every later reader sees the change.
	/// </summary>
	public static float FLOAT_ZERO = 0.001f; 

	#region AssetPath
	/// <summary>
	/// These are const strings, so the compiler copies their values into each caller; editing one
	/// means recompiling the code that uses it. Paths are relative to the project and may contain
	/// spaces.
	/// </summary>
	public static class AssetPath
	{
		public const string ENEMY_SPAWN_POINT_PREFAB = "Assets/Scenes/Game World/Common/Enemies/Common/Prefabs/Enemy Spawn Point.prefab";
		public const string GRID_BOUNDARY_PREFAB = "Assets/Scenes/Game World/Common/Stage/Common/Prefabs/Grid Boundary.prefab";
		
		public const string PLATFORM_TILE_PREFAB = "Assets/Scenes/Game World/Common/Stage/Town/Tiles/Prefabs/Tile 00.prefab";
		/// <summary>
		/// Both material directories end with a slash, so a file name can be appended directly
		/// without adding a separator.
		/// </summary>
		public const string PLATFORM_TILE_TOWN_MATERIAL_DIR = "Assets/Scenes/Game World/Common/Stage/Town/Tiles/Materials/";
		public const string PLATFORM_TILE_SPACE_MATERIAL_DIR = "Assets/Scenes/Game World/Common/Stage/Space/Tiles/Materials/";

		public const string FRIEND_PORTAL_PREFAB = "Assets/Scenes/Game World/Common/Portal/Prefabs/Portal.prefab";

		/// <summary>
		/// Numbering follows the folders: BUILDING_00 to 09 sit under Common, 10 to 18 under Town,
		/// 19 to 24 under City and 25 to 29 under Space.
		/// </summary>
		public const string BUILDING_00_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Common/Prefabs/2D Fire Hydrant.prefab";
		public const string BUILDING_01_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Common/Prefabs/2D Flower 1.prefab";
		public const string BUILDING_02_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Common/Prefabs/2D Flower 2.prefab";
		public const string BUILDING_03_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Common/Prefabs/2D Bench.prefab";
		public const string BUILDING_04_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Common/Prefabs/2D Billboard 1.prefab";
		public const string BUILDING_05_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Common/Prefabs/2D Billboard 2.prefab";
		public const string BUILDING_06_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Common/Prefabs/2D Lamp Post.prefab";
		public const string BUILDING_07_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Common/Prefabs/2D Mailbox.prefab";
		public const string BUILDING_08_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Common/Prefabs/2D Phone Booth.prefab";
		public const string BUILDING_09_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Common/Prefabs/2D Whale Fountain.prefab";
		public const string BUILDING_10_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Town/Prefabs/2D Farmhouse 1.prefab";
		public const string BUILDING_11_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Town/Prefabs/2D Windmill.prefab";
		public const string BUILDING_12_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Town/Prefabs/2D Farmhouse 2.prefab";
		public const string BUILDING_13_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Town/Prefabs/2D Fences.prefab";
		public const string BUILDING_14_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Town/Prefabs/2D Haystack 1.prefab";
		public const string BUILDING_15_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Town/Prefabs/2D Haystack 2.prefab";
		public const string BUILDING_16_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Town/Prefabs/2D Haystack 3.prefab";
		public const string BUILDING_17_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Town/Prefabs/2D Haystack 4.prefab";
		public const string BUILDING_18_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Town/Prefabs/2D Well.prefab";
		public const string BUILDING_19_PREFAB = "Assets/Scenes/Game World/Common/Buildings/City/Prefabs/2D Traffic Light.prefab";
		public const string BUILDING_20_PREFAB = "Assets/Scenes/Game World/Common/Buildings/City/Prefabs/2D Cone.prefab";
		public const string BUILDING_21_PREFAB = "Assets/Scenes/Game World/Common/Buildings/City/Prefabs/2D Dustbin.prefab";
		public const string BUILDING_22_PREFAB = "Assets/Scenes/Game World/Common/Buildings/City/Prefabs/2D Playground.prefab";
		public const string BUILDING_23_PREFAB = "Assets/Scenes/Game World/Common/Buildings/City/Prefabs/2D Suburb House 1.prefab";
		public const string BUILDING_24_PREFAB = "Assets/Scenes/Game World/Common/Buildings/City/Prefabs/2D Suburb House 2.prefab";
		public const string BUILDING_25_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Space/Prefabs/2D Alien Plant 1.prefab";
		public const string BUILDING_26_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Space/Prefabs/2D Alien Plant 2.prefab";
		public const string BUILDING_27_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Space/Prefabs/2D Control Tower.prefab";
		public const string BUILDING_28_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Space/Prefabs/2D Hangar.prefab";
		public const string BUILDING_29_PREFAB = "Assets/Scenes/Game World/Common/Buildings/Space/Prefabs/2D Satellite Dish.prefab";
 	}
	#endregion

	#region Game
	public static class Game
	{
		/// <summary>
		/// Backed by int with no explicit values, so Intro is 0 and Over is 5 in declaration order;
		/// reordering members changes any stored or cast number.
		/// </summary>
		public enum State : int
		{
			Intro,
			Ready,
			Started,
			Paused,
			Clear,
			Over
		}

		/// <summary>
		/// None is 0 and so is default(Mode); each LevelN casts to N + 1, for example Level3 is 4.
		/// </summary>
		public enum Mode : int
		{
			None,
			Tutorial,
			Level1,
			Level2,
			Level3,
			Level4
		}

		public const string Title = "Monster In My Backyard";

 	}
	#endregion

	#region Pinocchio
	public static class Pinocchio
	{
		public const int NUMBER_OF_BONES = 16;
	}
	#endregion

	#region Puzzle
	public static class Puzzle
	{
		public const int NUMBER_OF_COL = 11; //10 + 1
		public const int NUMBER_OF_ROW = 13; //12 + 1
		public const float BLOCK_SIZE = 0.675f;
		public const int MIN_BLOCK_TO_CRASH = 3;
		public const int MAX_BLOCK_TYPES = 3;
		public const int MAX_TOKEN_TYPES = 3;
	}
	#endregion

	#region Screen
	/// <summary>
	/// Plain ints rather than an enum, with distinct values 0 to 6, so nothing stops a caller from
	/// passing any other int.
	/// </summary>
	public static class Screen
	{
		public const int MAIN_MENU = 0;
		public const int LEVEL_SELECT = 1;
		public const int CITY = 2;
		public const int LEVEL_COMPLETE = 3;
		public const int CREATE_MONSTER = 4;
		public const int PRELOADER = 5;
		public const int TUTORIAL = 6;
 	}
	#endregion

	#region Stage
	public static class Stage
	{
		public const int MAX_BUILDING_TYPES = 2;
	}
	#endregion

	/// <summary>
	/// Recomputed on each read. Traced on a Windows player with Application.dataPath
	/// "C:/Games/Game_Data", this gives "Game_Data\GameData". The result is a relative tail, not a
	/// full path.
	/// </summary>
	public static string dataPath { get {
		return PathHelper.PathCombine(applicationDataPath, "GameData");
	}}

	public static string applicationDataPath { get {
	  	// Splitting on '/' relies on Application.dataPath using forward slashes on every platform,
	  	// including Windows.
	  	string[] path = Application.dataPath.Split ('/');
			// The macOS player keeps the last two segments, so "/Apps/Game.app/Contents" becomes
			// "Game.app/Contents". Every other platform keeps only the last segment.
			if (Application.platform == RuntimePlatform.OSXPlayer)
				return PathHelper.PathCombine (path [path.Length - 2], path [path.Length - 1]);
			else return path [path.Length - 1];
		}
	}

	public static string timeStamp {
		get {
			// Time.time is converted with the current culture's float format, so a value like 12.5
			// may print as "[12,5]" under some locales.
			return "[" + Time.time + "]";
		}
	}
}
