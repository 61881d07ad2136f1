// Stand-in of the Unity engine: Application and scene loading, Resources, PlayerPrefs and Debug.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; private set; }
		/// <summary>
		/// These values are fixed here: always playing and never the editor, where Unity reports
		/// the real state.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		// Set by a test or a scene to play another platform's part.
		public static RuntimePlatform platform;
		public static string dataPath;
		public static ThreadPriority backgroundLoadingPriority;

		static Application()
		{
			Reset();
		}

		internal static void Reset()
		{
			loadedLevelName = "";
			platform = RuntimePlatform.LinuxPlayer;
			dataPath = Path.Combine(System.AppContext.BaseDirectory, "Data").Replace('\\', '/');
			backgroundLoadingPriority = ThreadPriority.Normal;
		}

		// The scene's objects replace the others at the end of the frame.
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			Host.myPendingLoads.Add(name);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			loadedLevelName = name;
			Host.myPendingLoads.Add("+" + name);
			return new AsyncOperation(2);
		}

		/// <summary>
		/// Only sets a flag here; Unity closes the player.
		/// </summary>
		public static void Quit()
		{
			Host.QuitCalled = true;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal static readonly List<AsyncOperation> myPending = new List<AsyncOperation>();
		int myFramesLeft;

		internal AsyncOperation(int frames)
		{
			myFramesLeft = frames;
			if (frames > 0)
				myPending.Add(this);
		}

		public bool isDone {
			get { return myFramesLeft == 0; }
		}

		internal void Tick()
		{
			if (--myFramesLeft == 0)
				myPending.Remove(this);
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		// From the Resources folder beside the program.
		public static Object Load(string path, System.Type type)
		{
			// Only .txt text assets and .png textures are found here; Unity loads assets of any
			// type.
			string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path);
			Object found = null;
			if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".txt"))
				found = new TextAsset { text = File.ReadAllText(file + ".txt") };
			else if (type.IsAssignableFrom(typeof(Texture2D)) && File.Exists(file + ".png")) {
				byte[] png = File.ReadAllBytes(file + ".png");
				found = new Texture2D(BigEndian(png, 16), BigEndian(png, 20));
			}
			if (found != null)
				found.name = Path.GetFileName(path);
			return found;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation(0);
		}

		static int BigEndian(byte[] data, int at)
		{
			return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
		}
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> myValues = new Dictionary<string, object>();

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { myValues[key] = value; }
		public static void SetFloat(string key, float value) { myValues[key] = value; }
		public static void SetString(string key, string value) { myValues[key] = value; }
		public static bool HasKey(string key) { return myValues.ContainsKey(key); }
		public static void DeleteKey(string key) { myValues.Remove(key); }
		public static void DeleteAll() { myValues.Clear(); }
		/// <summary>
		/// Does nothing here; Unity writes the values to disk.
		/// </summary>
		public static void Save() { }

		static T Get<T>(string key, T defaultValue)
		{
			object value;
			return myValues.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Host.Log.Add(message == null ? "Null" : message.ToString());
		}

		/// <summary>
		/// Logged just like Log here; Unity marks the entry as an error.
		/// </summary>
		public static void LogError(object message)
		{
			Log(message);
		}

		/// <summary>
		/// Draws nothing here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}
	}
}
