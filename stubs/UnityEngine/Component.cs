// Stand-in of the Unity engine: Component, Behaviour and MonoBehaviour, with their shortcuts and coroutines.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject myGameObject;
		internal bool myAwoken;

		public GameObject gameObject {
			get { return myGameObject; }
		}

		public Transform transform {
			get { return myGameObject.transform; }
		}

		public string tag {
			get { return myGameObject.tag; }
			set { myGameObject.tag = value; }
		}

		public override string name {
			get { return myGameObject.name; }
			set { myGameObject.name = value; }
		}

		public Component GetComponent(System.Type type) { return myGameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return myGameObject.GetComponent<T>(); }
		public Component[] GetComponents(System.Type type) { return myGameObject.GetComponents(type); }
		public Component GetComponentInChildren(System.Type type) { return myGameObject.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() where T : Component { return myGameObject.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(System.Type type) { return myGameObject.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(System.Type type, bool includeInactive) { return myGameObject.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() where T : Component { return myGameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return myGameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { myGameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { myGameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { myGameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { myGameObject.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value) { myGameObject.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { myGameObject.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { myGameObject.BroadcastMessage(methodName, value, options); }

		public AudioSource audio { get { return myGameObject.audio; } }
		public Renderer renderer { get { return myGameObject.renderer; } }
		public Collider collider { get { return myGameObject.collider; } }
		public Rigidbody rigidbody { get { return myGameObject.rigidbody; } }
		public GUIText guiText { get { return myGameObject.guiText; } }
		public GUITexture guiTexture { get { return myGameObject.guiTexture; } }
		public Animation animation { get { return myGameObject.animation; } }
		public Camera camera { get { return myGameObject.camera; } }
	}

	public class Behaviour : Component
	{
		bool myEnabled = true;

		public bool enabled {
			get { return myEnabled; }
			set {
				if (myEnabled == value)
					return;
				myEnabled = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b != null && myAwoken && myGameObject.IsLive)
					Host.Message(b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool myStarted;
		internal int myGuiDepth;

		/// <summary>
		/// Only the IEnumerator form exists here; Unity also starts a coroutine by method name and
		/// offers StopCoroutine, which this stub lacks.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(this, routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
