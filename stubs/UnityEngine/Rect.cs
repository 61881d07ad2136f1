// Stand-in of the Unity engine: the Rect type.
namespace UnityEngine
{
	public struct Rect
	{
		float myX;
		float myY;
		float myWidth;
		float myHeight;

		public Rect(float left, float top, float width, float height)
		{
			myX = left;
			myY = top;
			myWidth = width;
			myHeight = height;
		}

		public float x { get { return myX; } set { myX = value; } }
		public float y { get { return myY; } set { myY = value; } }
		public float width { get { return myWidth; } set { myWidth = value; } }
		public float height { get { return myHeight; } set { myHeight = value; } }

		// Setting one edge keeps the opposite edge where it was.
		public float xMin
		{
			get { return myX; }
			set
			{
				float oldMax = xMax;
				myX = value;
				myWidth = oldMax - myX;
			}
		}

		public float yMin
		{
			get { return myY; }
			set
			{
				float oldMax = yMax;
				myY = value;
				myHeight = oldMax - myY;
			}
		}

		public float xMax { get { return myX + myWidth; } set { myWidth = value - myX; } }
		public float yMax { get { return myY + myHeight; } set { myHeight = value - myY; } }

		public Vector2 center
		{
			get { return new Vector2(myX + myWidth / 2f, myY + myHeight / 2f); }
			set
			{
				myX = value.x - myWidth / 2f;
				myY = value.y - myHeight / 2f;
			}
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public bool Contains(Vector3 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public static bool operator ==(Rect a, Rect b)
		{
			return a.myX == b.myX && a.myY == b.myY && a.myWidth == b.myWidth && a.myHeight == b.myHeight;
		}

		public static bool operator !=(Rect a, Rect b) { return !(a == b); }

		public override bool Equals(object other) { return other is Rect && this == (Rect)other; }

		public override int GetHashCode()
		{
			return myX.GetHashCode() ^ (myWidth.GetHashCode() << 2) ^ (myY.GetHashCode() >> 2) ^ (myHeight.GetHashCode() >> 1);
		}

		/// <summary>
		/// Writes left and top where Unity's Rect.ToString writes x and y.
		/// </summary>
		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture,
				"(left:{0:F2}, top:{1:F2}, width:{2:F2}, height:{3:F2})", myX, myY, myWidth, myHeight);
		}
	}
}
