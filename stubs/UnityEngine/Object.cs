// Stand-in of the Unity engine: Object, the base of scene objects and assets, with Instantiate and Destroy.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool myDestroyed;
		string myName = "";

		public virtual string name {
			get { return myName; }
			set { myName = value; }
		}

		// A destroyed object compares equal to null, as in Unity.
		static bool IsNull(Object o)
		{
			return (object)o == null || o.myDestroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Equals here is plain reference equality. In Unity, Equals follows the == rules above, so
		/// a destroyed object also equals null there.
		/// </summary>
		public override bool Equals(object o)
		{
			return base.Equals(o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			// Uses the short type name, giving "Player (Rigidbody)", where Unity prints the full
			// name with namespace, "Player (UnityEngine.Rigidbody)".
			return name + " (" + GetType().Name + ")";
		}

		public static Object Instantiate(Object original)
		{
			return Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, true, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj)
				Host.myPendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.myKeep = true;
		}

		public static Object FindObjectOfType(System.Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(System.Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Host.Objects.ToArray()) {
				if (!go.IsLive)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.myComponents)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			return found.ToArray();
		}

		// Copies the whole hierarchy of a GameObject or of a component's GameObject, as Unity does:
		// new components (field initializers run), serialized fields copied, references into the
		// copied hierarchy pointed at the copies.
		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject or a Component can be cloned here, because any other Object fails
			// this cast. Unity's Instantiate also copies assets such as a ScriptableObject.
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyObjects(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = place ? position : source.transform.position;
			copy.transform.localRotation = place ? rotation : source.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			Host.Objects.AddRange(CollectObjects(copy));
			if (copy.IsLive)
				Host.Wake(copy);
			return map[original];
		}

		static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.myActive = source.myActive;
			Transform t = copy.transform;
			t.myParent = parent;
			if (parent != null)
				parent.myChildren.Add(t);
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = t;
			foreach (Component c in source.myComponents) {
				if (c is Transform)
					continue;
				Component n = (Component)System.Activator.CreateInstance(c.GetType(), true);
				n.myGameObject = copy;
				copy.myComponents.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.myChildren)
				CopyObjects(child.gameObject, t, map);
			return copy;
		}

		static List<GameObject> CollectObjects(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			all.Add(root);
			foreach (Transform child in root.transform.myChildren)
				all.AddRange(CollectObjects(child.gameObject));
			return all;
		}

		static readonly object Skip = new object();

		// The fields Unity's serializer keeps: public or [SerializeField], not readonly or [NonSerialized].
		static IEnumerable<FieldInfo> SerializedFields(System.Type type)
		{
			for (; type != null && type != typeof(Object); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
						yield return f;
		}

		internal static void CopyFields(object from, object to, System.Type type, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(type)) {
				object value = CopyValue(f.GetValue(from), map);
				if (value != Skip)
					f.SetValue(to, value);
			}
		}

		// As after Unity's serializer: no serialized string, array, list or plain class is null.
		internal static void FillSerialized(object target, System.Type type)
		{
			foreach (FieldInfo f in SerializedFields(type)) {
				if (f.GetValue(target) != null)
					continue;
				System.Type t = f.FieldType;
				if (t == typeof(string))
					f.SetValue(target, "");
				else if (t.IsArray)
					f.SetValue(target, System.Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
					f.SetValue(target, System.Activator.CreateInstance(t));
				else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(System.SerializableAttribute), false)
					&& t.Assembly != typeof(object).Assembly) {
					object value = System.Activator.CreateInstance(t, true);
					FillSerialized(value, t);
					f.SetValue(target, value);
				}
			}
		}

		// What Unity would not serialize is skipped: the copy keeps its own initial value.
		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null)
				return null;
			Object o = value as Object;
			if (o != null)
				return map.ContainsKey(o) ? map[o] : o;
			System.Type type = value.GetType();
			// Every value type is copied, including a custom struct without [Serializable].
			// Unity's serializer would leave such a field at the copy's initial value.
			if (type.IsValueType || type == typeof(string))
				return value;
			if (type.IsArray) {
				System.Array from = (System.Array)value;
				System.Array to = System.Array.CreateInstance(type.GetElementType(), from.Length);
				for (int i = 0; i < from.Length; i++) {
					object item = CopyValue(from.GetValue(i), map);
					to.SetValue(item == Skip ? null : item, i);
				}
				return to;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList to = (IList)System.Activator.CreateInstance(type);
				foreach (object item in (IList)value) {
					object copy = CopyValue(item, map);
					to.Add(copy == Skip ? null : copy);
				}
				return to;
			}
			if (type.IsDefined(typeof(System.SerializableAttribute), false) && type.Assembly != typeof(object).Assembly
				&& !typeof(System.Delegate).IsAssignableFrom(type)) {
				object to = System.Activator.CreateInstance(type, true);
				CopyFields(value, to, type, map);
				return to;
			}
			return Skip;
		}
	}
}
