// Stand-in of the Unity engine: Random, repeatable through its seed.
namespace UnityEngine
{
	public static class Random
	{
		const int DefaultSeed = 0;
		const int Steps = 1 << 24;

		/// <summary>
		/// Always starts from seed 0, unlike Unity, which seeds itself randomly at startup.
		/// </summary>
		static int mySeed = DefaultSeed;
		static System.Random myGenerator = new System.Random(DefaultSeed);

		public static int seed
		{
			get { return mySeed; }
			set
			{
				mySeed = value;
				myGenerator = new System.Random(value);
			}
		}

		// 0 and 1 both included.
		public static float value { get { return myGenerator.Next(Steps + 1) / (float)Steps; } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static int Range(int min, int max) { return max <= min ? min : myGenerator.Next(min, max); }

		internal static void Reset()
		{
			seed = DefaultSeed;
		}
	}
}
