// Stand-in of the Unity engine: the host's part that Unity's player plays (frames, scenes, input,
// and records of what was drawn, played and logged), for tests and the example.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly Dictionary<string, System.Action> Scenes = new Dictionary<string, System.Action>();
		public static readonly List<Drawing> Drawn = new List<Drawing>();
		public static readonly List<Playing> Played = new List<Playing>();
		public static readonly List<string> Log = new List<string>();
		public static bool QuitCalled;

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> myPendingDestroys = new List<KeyValuePair<Object, float>>();
		internal static readonly List<string> myPendingLoads = new List<string>();
		static readonly List<Coroutine> myCoroutines = new List<Coroutine>();
		static readonly Dictionary<string, MethodInfo> myMessages = new Dictionary<string, MethodInfo>();

		#region Host API
		// One frame, in Unity's order.
		public static void Step(float deltaTime)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.BeginFrame();
			foreach (AsyncOperation op in AsyncOperation.myPending.ToArray())
				op.Tick();

			foreach (MonoBehaviour b in Behaviours())
				if (!b.myStarted && b.enabled && b.gameObject.IsLive && !b.myDestroyed && !Doomed(b)) {
					b.myStarted = true;
					Message(b, "Start");
				}
			Physics.Clicks();
			foreach (MonoBehaviour b in Behaviours())
				if (b.myStarted && b.enabled && b.gameObject.IsLive && !b.myDestroyed)
					Message(b, "Update");
			// No LateUpdate is sent in this stub, unlike Unity, which calls it after every Update.
			Resume(false);
			Physics.Step();

			Drawn.Clear();
			GUI.BeginFrame();
			List<MonoBehaviour> gui = Behaviours().FindAll(b => FindMessage(b.GetType(), "OnGUI", false) != null);
			gui.Sort((a, b) => b.myGuiDepth.CompareTo(a.myGuiDepth));
			// Each script's OnGUI runs once a frame in this stub, unlike Unity, which calls it
			// several times a frame, once for each event such as layout and repaint.
			foreach (MonoBehaviour b in gui)
				if (b.enabled && b.gameObject.IsLive && !b.myDestroyed) {
					GUI.BeginScript();
					GUI.depth = b.myGuiDepth;
					Message(b, "OnGUI");
					b.myGuiDepth = GUI.depth;
				}
			Resume(true);
			EndFrame();
		}

		// As leaving play mode: OnApplicationQuit to every behaviour, then everything is gone.
		public static void Reset()
		{
			foreach (GameObject go in Objects.ToArray())
				foreach (Component c in go.myComponents.ToArray())
					if (c is MonoBehaviour)
						Message((MonoBehaviour)c, "OnApplicationQuit");
			foreach (GameObject go in Objects.ToArray())
				if (go.transform.myParent == null && !go.myDestroyed)
					Remove(go);
			Objects.Clear();
			myPendingDestroys.Clear();
			myPendingLoads.Clear();
			myCoroutines.Clear();
			AsyncOperation.myPending.Clear();
			Scenes.Clear();
			Drawn.Clear();
			Played.Clear();
			Log.Clear();
			QuitCalled = false;
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			Random.Reset();
			LayerMask.Reset();
			Physics.Reset();
			GUI.Reset();
		}

		// A new GameObject that is a prefab asset: not live, never found, no physics.
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.myPrefab = true;
			return go;
		}

		public static void Mouse(Vector2 guiPosition)
		{
			Input.mousePosition = new Vector3(guiPosition.x, Screen.height - guiPosition.y, 0);
		}

		public static void MouseButton(int button, bool down)
		{
			Input.myWanted[button] = down;
		}

		public static void Key(KeyCode key, bool down)
		{
			if (down)
				Input.myWantedKeys.Add(key);
			else
				Input.myWantedKeys.Remove(key);
		}
		#endregion

		static List<MonoBehaviour> Behaviours()
		{
			return new List<Object>(Object.FindObjectsOfType(typeof(MonoBehaviour))).ConvertAll(o => (MonoBehaviour)o);
		}

		// Destroyed already in this frame, as by a singleton's Awake: such a script never starts.
		static bool Doomed(Component c)
		{
			foreach (KeyValuePair<Object, float> pending in myPendingDestroys)
				if (pending.Value <= Time.time && (pending.Key == c
					|| pending.Key is GameObject && c.transform.IsChildOf(((GameObject)pending.Key).transform)))
					return true;
			return false;
		}

		static void EndFrame()
		{
			RemoveDue();
			while (myPendingLoads.Count > 0) {
				string level = myPendingLoads[0];
				myPendingLoads.RemoveAt(0);
				if (level.StartsWith("+")) {
					level = level.Substring(1);
				} else {
					foreach (GameObject go in Objects.ToArray())
						if (go.transform.myParent == null && !go.myKeep && !go.myPrefab && !go.myDestroyed)
							Remove(go);
				}
				if (Scenes.ContainsKey(level))
					Scenes[level]();
			}
			// What a scene build destroyed, as a singleton's second copy, is gone before the next frame.
			RemoveDue();
		}

		static void RemoveDue()
		{
			foreach (KeyValuePair<Object, float> pending in myPendingDestroys.ToArray())
				if (pending.Value <= Time.time) {
					myPendingDestroys.Remove(pending);
					if (pending.Key)
						Remove(pending.Key);
				}
		}

		#region Life cycle
		// Runs a change that may make objects of a hierarchy live or not, and sends what follows:
		// Awake (once) and OnEnable to what became live, OnDisable to what stopped being.
		internal static void Transition(GameObject go, System.Action change)
		{
			List<GameObject> hierarchy = new List<GameObject>();
			foreach (Component t in go.GetComponentsInChildren(typeof(Transform), true))
				hierarchy.Add(t.gameObject);
			List<bool> before = hierarchy.ConvertAll(o => o.IsLive);
			change();
			for (int i = 0; i < hierarchy.Count; i++) {
				bool now = hierarchy[i].IsLive;
				if (now && !before[i])
					Wake(hierarchy[i]);
				else if (!now && before[i])
					Sleep(hierarchy[i]);
			}
		}

		internal static void Wake(GameObject go)
		{
			foreach (Component t in go.GetComponentsInChildren(typeof(Transform), true))
				if (t.gameObject.IsLive)
					foreach (Component c in t.gameObject.myComponents.ToArray())
						Wake(c);
		}

		internal static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.myDestroyed) {
				c.myAwoken = true;
				return;
			}
			if (!b.myAwoken) {
				b.myAwoken = true;
				Message(b, "Awake");
			}
			if (b.enabled && b.gameObject.IsLive && !b.myDestroyed)
				Message(b, "OnEnable");
		}

		static void Sleep(GameObject go)
		{
			foreach (Component c in go.myComponents.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.myAwoken && b.enabled)
					Message(b, "OnDisable");
			}
			myCoroutines.RemoveAll(co => (object)co.myOwner.gameObject == go);
		}

		// The last messages to a script that woke: OnDisable where it was live and enabled, then OnDestroy.
		static void Retire(Component c, bool live)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || !b.myAwoken)
				return;
			if (live && b.enabled)
				Message(b, "OnDisable");
			Message(b, "OnDestroy");
		}

		// Destroys an object now: OnDisable then OnDestroy, children with their parent.
		static void Remove(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = (Component)obj;
				if (c is Transform)
					return;
				Retire(c, c.gameObject.IsLive);
				c.myDestroyed = true;
				c.gameObject.myComponents.Remove(c);
				myCoroutines.RemoveAll(co => (object)co.myOwner == c);
				return;
			}
			bool live = go.IsLive;
			foreach (Component c in go.myComponents.ToArray())
				Retire(c, live);
			foreach (Transform child in go.transform.myChildren.ToArray())
				Remove(child.gameObject);
			go.myDestroyed = true;
			foreach (Component c in go.myComponents)
				c.myDestroyed = true;
			if (go.transform.myParent != null)
				go.transform.myParent.myChildren.Remove(go.transform);
			Objects.Remove(go);
			myCoroutines.RemoveAll(co => (object)co.myOwner.myGameObject == go);
		}
		#endregion

		#region Messages
		// The method of that name on the most derived class that declares one, of any visibility.
		internal static MethodInfo FindMessage(System.Type type, string name, bool withArgument)
		{
			string key = type.FullName + "." + name + withArgument;
			MethodInfo found;
			if (myMessages.TryGetValue(key, out found))
				return found;
			for (System.Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name || m.GetParameters().Length > 1)
						continue;
					if (found == null || (m.GetParameters().Length == 1) == withArgument)
						found = m;
				}
			}
			myMessages[key] = found;
			return found;
		}

		internal static void Message(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMessage(b.GetType(), name, false);
			if (m != null)
				Invoke(b, m, null);
		}

		// Calls a message method; one that returns IEnumerator runs as a coroutine.
		internal static void Invoke(MonoBehaviour b, MethodInfo m, object value)
		{
			object result;
			try {
				result = m.Invoke(b, m.GetParameters().Length == 1 ? new object[] { value } : null);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is IEnumerator)
				StartCoroutine(b, (IEnumerator)result);
		}
		#endregion

		#region Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.myOwner = owner;
			co.myRoutine = routine;
			myCoroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			if (!co.myRoutine.MoveNext()) {
				co.myDone = true;
				myCoroutines.Remove(co);
				return;
			}
			co.myWait = co.myRoutine.Current;
			co.myResumeFrame = Time.frameCount + 1;
			WaitForSeconds seconds = co.myWait as WaitForSeconds;
			co.myResumeTime = seconds != null ? Time.time + seconds.mySeconds : 0;
		}

		// Resumes the coroutines that are due: those waiting for the end of the frame, or the others.
		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine co in myCoroutines.ToArray()) {
				if (!myCoroutines.Contains(co) || (co.myWait is WaitForEndOfFrame) != endOfFrame)
					continue;
				if (!co.myOwner || !co.myOwner.gameObject.IsLive) {
					myCoroutines.Remove(co);
					continue;
				}
				Coroutine inner = co.myWait as Coroutine;
				AsyncOperation op = co.myWait as AsyncOperation;
				if (inner != null ? inner.myDone : op != null ? op.isDone
					: endOfFrame || (Time.frameCount >= co.myResumeFrame && Time.time >= co.myResumeTime))
					Advance(co);
			}
		}
		#endregion
	}
}
