// Stand-in of the Unity engine: Transform, local position, rotation and scale under a parent.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform myParent;
		internal List<Transform> myChildren = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position {
			get { return myParent == null ? localPosition : myParent.TransformPoint(localPosition); }
			set { localPosition = myParent == null ? value : myParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return myParent == null ? localRotation : myParent.rotation * localRotation; }
			set { localRotation = myParent == null ? value : Quaternion.Inverse(myParent.rotation) * value; }
		}

		/// <summary>
		/// Multiplies scales per axis and ignores rotation; Unity's lossyScale also reflects
		/// children rotated under non-uniformly scaled parents.
		/// </summary>
		public Vector3 lossyScale {
			get { return myParent == null ? localScale : Vector3.Scale(myParent.lossyScale, localScale); }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent {
			get { return myParent; }
			set {
				if (myParent == value)
					return;
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				Host.Transition(gameObject, delegate {
					if (myParent != null)
						myParent.myChildren.Remove(this);
					myParent = value;
					if (value != null)
						value.myChildren.Add(this);
				});
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Divide(s.x, ps.x), Divide(s.y, ps.y), Divide(s.z, ps.z));
			}
		}

		public Transform root {
			get { return myParent == null ? this : myParent.root; }
		}

		internal bool IsChildOf(Transform parent)
		{
			return this == parent || (myParent != null && myParent.IsChildOf(parent));
		}

		public IEnumerator GetEnumerator()
		{
			return myChildren.ToArray().GetEnumerator();
		}

		// A name among the children, or a path "A/B" below this transform.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				t = t.myChildren.Find(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
			return myParent == null ? local : myParent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = (myParent == null ? point : myParent.InverseTransformPoint(point)) - localPosition;
			p = Quaternion.Inverse(localRotation) * p;
			return new Vector3(Divide(p.x, localScale.x), Divide(p.y, localScale.y), Divide(p.z, localScale.z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public void Translate(Vector3 translation)
		{
			position += TransformDirection(translation);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		static float Divide(float a, float b)
		{
			return b == 0 ? 0 : a / b;
		}
	}
}
