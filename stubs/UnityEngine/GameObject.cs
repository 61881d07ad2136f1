// Stand-in of the Unity engine: GameObject, its components, activation, lookups and messages.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each object's components in a list whose first entry is its Transform, and registers
	/// every object made through the public constructors in Host.Objects, where Find and the tag
	/// lookups search live objects only. Activation changes go through Host.Transition, so Awake,
	/// OnEnable and OnDisable follow. Messages reach every MonoBehaviour that is not destroyed and
	/// declares the method, found and called by reflection through Host. A missing receiver is
	/// logged as an error when the options require one.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal List<Component> myComponents = new List<Component>();
		internal bool myActive = true;
		internal bool myPrefab;
		internal bool myKeep;
		Transform myTransform;

		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which refuses a tag that is
		/// not defined in its tag manager.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool register)
		{
			this.name = name;
			myTransform = new Transform();
			myTransform.myGameObject = this;
			myComponents.Add(myTransform);
			if (register)
				Host.Objects.Add(this);
		}

		public Transform transform {
			get { return myTransform; }
		}

		// Live: not destroyed, not part of a prefab asset, it and all its parents active.
		internal bool IsLive {
			get {
				for (Transform t = myTransform; ; t = t.myParent) {
					if (!t.myGameObject.myActive || t.myGameObject.myDestroyed)
						return false;
					if (t.myParent == null)
						return !t.myGameObject.myPrefab;
				}
			}
		}

		public bool active {
			get { return myActive; }
			set {
				if (myActive != value)
					Host.Transition(this, delegate { myActive = value; });
			}
		}

		public void SetActiveRecursively(bool state)
		{
			Host.Transition(this, delegate { SetActiveFlags(this, state); });
		}

		static void SetActiveFlags(GameObject go, bool state)
		{
			go.myActive = state;
			foreach (Transform child in go.myTransform.myChildren)
				SetActiveFlags(child.myGameObject, state);
		}

		#region Components
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(System.Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (System.Type required in new System.Type[] { require.m_Type0, require.m_Type1, require.m_Type2 })
					if (required != null && !required.IsAbstract && GetComponent(required) == null)
						AddComponent(required);
			Component c = (Component)System.Activator.CreateInstance(type, true);
			FillSerialized(c, type);
			c.myGameObject = this;
			myComponents.Add(c);
			if (IsLive)
				Host.Wake(c);
			return c;
		}

		public Component GetComponent(System.Type type)
		{
			foreach (Component c in myComponents)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component[] GetComponents(System.Type type)
		{
			return myComponents.FindAll(c => type.IsInstanceOfType(c)).ToArray();
		}

		public Component GetComponentInChildren(System.Type type)
		{
			Component[] found = GetComponentsInChildren(type);
			return found.Length > 0 ? found[0] : null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return (T)GetComponentInChildren(typeof(T));
		}

		public Component[] GetComponentsInChildren(System.Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(System.Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(type, includeInactive, found);
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<Component> found = new List<Component>();
			Collect(typeof(T), includeInactive, found);
			return found.ConvertAll(c => (T)c).ToArray();
		}

		void Collect(System.Type type, bool includeInactive, List<Component> found)
		{
			if (!myActive && !includeInactive)
				return;
			foreach (Component c in myComponents)
				if (type.IsInstanceOfType(c))
					found.Add(c);
			foreach (Transform child in myTransform.myChildren)
				child.myGameObject.Collect(type, includeInactive, found);
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		#endregion

		#region Finding
		public static GameObject Find(string name)
		{
			if (name.Contains("/")) {
				string[] path = name.Trim('/').Split(new char[] { '/' }, 2);
				foreach (GameObject go in Host.Objects)
					if (go.IsLive && go.myTransform.myParent == null && go.name == path[0]) {
						Transform t = go.myTransform.Find(path[1]);
						if (t != null && t.myGameObject.IsLive)
							return t.myGameObject;
					}
				return null;
			}
			foreach (GameObject go in Host.Objects)
				if (go.IsLive && go.name == name)
					return go;
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindWithTag(tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined simply finds nothing in this stub, unlike Unity, which
			// throws for it.
			return Host.Objects.FindAll(go => go.IsLive && go.tag == tag).ToArray();
		}
		#endregion

		#region Messages
		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName, object value)
		{
			SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = myTransform; t != null; t = t.myParent)
				received |= t.myGameObject.Deliver(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in GetComponentsInChildren(typeof(Transform)))
				received |= c.gameObject.Deliver(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		// Calls the method on every script of this object that has one; true if any had.
		internal bool Deliver(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in myComponents.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.myDestroyed)
					continue;
				MethodInfo m = Host.FindMessage(b.GetType(), methodName, value != null);
				if (m == null)
					continue;
				received = true;
				Host.Invoke(b, m, value);
			}
			return received;
		}
		#endregion
	}
}
