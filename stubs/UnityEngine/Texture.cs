// Stand-in of the Unity engine: Texture and Texture2D.
namespace UnityEngine
{
	public class Texture : Object
	{
		internal int myWidth;
		internal int myHeight;

		public int width { get { return myWidth; } }
		public int height { get { return myHeight; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			myWidth = width;
			myHeight = height;
		}
	}
}
