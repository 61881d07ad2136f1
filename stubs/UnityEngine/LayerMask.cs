// Stand-in of the Unity engine: LayerMask and the layer names table.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		int myMask;

		// Layer names to numbers; a scene adds its own layers.
		public static Dictionary<string, int> layers = new Dictionary<string, int>();

		static LayerMask()
		{
			Reset();
		}

		public int value { get { return myMask; } set { myMask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.myMask; }

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.myMask = intVal;
			return mask;
		}

		public static int NameToLayer(string layerName)
		{
			int layer;
			return layerName != null && layers.TryGetValue(layerName, out layer) ? layer : -1;
		}

		internal static void Reset()
		{
			layers.Clear();
			layers["Default"] = 0;
			layers["TransparentFX"] = 1;
			layers["Ignore Raycast"] = 2;
			layers["Water"] = 4;
			layers["UI"] = 5;
		}
	}
}
