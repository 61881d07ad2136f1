// Stand-in of the Unity engine: Time, Input and Screen, fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			time = 0;
			deltaTime = 0;
			timeScale = 1;
			frameCount = 0;
		}
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; internal set; }
		internal static readonly bool[] myWanted = new bool[3];
		internal static readonly HashSet<KeyCode> myWantedKeys = new HashSet<KeyCode>();
		static readonly bool[] myHeld = new bool[3];
		static readonly bool[] myWasHeld = new bool[3];
		static readonly HashSet<KeyCode> myKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> myOldKeys = new HashSet<KeyCode>();

		// What the host fed in takes effect at the start of a frame; Down and Up last that frame.
		internal static void BeginFrame()
		{
			for (int i = 0; i < myHeld.Length; i++) {
				myWasHeld[i] = myHeld[i];
				myHeld[i] = myWanted[i];
			}
			myOldKeys.Clear();
			myOldKeys.UnionWith(myKeys);
			myKeys.Clear();
			myKeys.UnionWith(myWantedKeys);
		}

		internal static void Reset()
		{
			mousePosition = Vector3.zero;
			for (int i = 0; i < myHeld.Length; i++)
				myWanted[i] = myHeld[i] = myWasHeld[i] = false;
			myWantedKeys.Clear();
			myKeys.Clear();
			myOldKeys.Clear();
		}

		/// <summary>
		/// Only buttons 0 to 2 are tracked; any other index throws here, while Unity also reads
		/// further mouse buttons.
		/// </summary>
		public static bool GetMouseButton(int button)
		{
			return myHeld[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return myHeld[button] && !myWasHeld[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return !myHeld[button] && myWasHeld[button];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return myKeys.Contains(key) && !myOldKeys.Contains(key);
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool showCursor = true;

		static Screen()
		{
			Reset();
		}

		public static Resolution currentResolution {
			get { return new Resolution { width = width, height = height }; }
		}

		/// <summary>
		/// Takes effect at once and ignores fullscreen, while Unity applies the switch when the
		/// current frame ends and also sets the display mode.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}

		internal static void Reset()
		{
			SetResolution(1920, 1200, true);
			showCursor = true;
		}
	}
}
