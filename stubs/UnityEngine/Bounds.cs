// Stand-in of the Unity engine: the Bounds type, an axis-aligned box.
namespace UnityEngine
{
	/// <summary>
	/// Unity's Bounds also has Encapsulate and Expand, which this stub lacks.
	/// </summary>
	public struct Bounds
	{
		Vector3 myCenter;
		Vector3 myExtents;

		public Bounds(Vector3 center, Vector3 size)
		{
			myCenter = center;
			myExtents = size * 0.5f;
		}

		public Vector3 center { get { return myCenter; } set { myCenter = value; } }
		public Vector3 size { get { return myExtents * 2f; } set { myExtents = value * 0.5f; } }
		public Vector3 extents { get { return myExtents; } set { myExtents = value; } }
		public Vector3 min { get { return myCenter - myExtents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return myCenter + myExtents; } set { SetMinMax(min, value); } }

		void SetMinMax(Vector3 min, Vector3 max)
		{
			myExtents = (max - min) * 0.5f;
			myCenter = min + myExtents;
		}

		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public bool IntersectRay(Ray ray)
		{
			float distance;
			return IntersectRay(ray, out distance);
		}

		// Slab method; a ray starting inside, or on a face going in, hits at distance 0; one starting
		// on a face going out misses.
		public bool IntersectRay(Ray ray, out float distance)
		{
			distance = 0f;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
			if (!Slab(o.x, d.x, lo.x, hi.x, ref near, ref far) || !Slab(o.y, d.y, lo.y, hi.y, ref near, ref far)
				|| !Slab(o.z, d.z, lo.z, hi.z, ref near, ref far))
				return false;
			if (far <= 0f)
				return false;
			distance = Mathf.Max(near, 0f);
			return true;
		}

		static bool Slab(float origin, float direction, float lo, float hi, ref float near, ref float far)
		{
			if (Mathf.Abs(direction) < 1E-08f)
				return origin >= lo && origin <= hi;
			float t1 = (lo - origin) / direction, t2 = (hi - origin) / direction;
			if (t1 > t2)
			{
				float t = t1;
				t1 = t2;
				t2 = t;
			}
			near = Mathf.Max(near, t1);
			far = Mathf.Min(far, t2);
			return near <= far;
		}

	}
}
