// Stand-in of the Unity engine: the Ray type.
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 myOrigin;
		Vector3 myDirection;

		public Ray(Vector3 origin, Vector3 direction)
		{
			myOrigin = origin;
			myDirection = direction.normalized;
		}

		public Vector3 origin { get { return myOrigin; } set { myOrigin = value; } }
		public Vector3 direction { get { return myDirection; } set { myDirection = value.normalized; } }

		public Vector3 GetPoint(float distance) { return myOrigin + myDirection * distance; }
	}
}
