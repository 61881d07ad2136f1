// Stand-in of the Unity engine: plain components and assets that hold what the scripts set (audio, renderers, materials, animations, particles, meshes, gizmos).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// A sound started, as recorded in Host.Played.
	public struct Playing
	{
		public string clip;
		public GameObject source;
		public float volume;
	}

	public class AudioClip : Object
	{
		// Seconds; nothing is decoded, so whoever makes the clip sets it.
		public float length;

		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	// Nothing is heard: each play is recorded in Host.Played.
	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public AudioClip clip;
		public bool loop;
		bool myPlaying;

		public bool isPlaying { get { return myPlaying; } }

		public void Play()
		{
			if (clip != null && Record(clip, volume))
				myPlaying = true;
		}

		public void Stop()
		{
			myPlaying = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null)
				Record(clip, volume * volumeScale);
		}

		// On an object of its own at the position, which lasts as long as the clip.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.volume = volume;
			source.PlayOneShot(clip);
			Destroy(go, clip.length);
		}

		// A disabled source, or one on an object that is not live, plays nothing, as in Unity.
		bool Record(AudioClip played, float effectiveVolume)
		{
			if (!enabled || !gameObject.IsLive)
				return false;
			Playing playing = new Playing();
			playing.clip = played.name;
			playing.source = gameObject;
			playing.volume = effectiveVolume;
			Host.Played.Add(playing);
			return true;
		}
	}

	public class Shader : Object
	{
		public bool isSupported { get { return true; } }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;
		public Vector2 mainTextureOffset = Vector2.zero;
		public Vector2 mainTextureScale = Vector2.one;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			shader = source.shader;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		Material myOwnMaterial;

		// As in Unity, the first access gives this renderer its own copy of the shared material.
		public Material material {
			get {
				if (sharedMaterial != null && (object)sharedMaterial != (object)myOwnMaterial) {
					myOwnMaterial = new Material(sharedMaterial);
					myOwnMaterial.name = sharedMaterial.name + " (Instance)";
					sharedMaterial = myOwnMaterial;
				}
				return sharedMaterial;
			}
			set {
				sharedMaterial = value;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
	}

	public class GUIText : Component
	{
		public string text = "";
		Material myMaterial;

		public Material material {
			get {
				if (myMaterial == null)
					myMaterial = new Material((Shader)null);
				return myMaterial;
			}
			set {
				myMaterial = value;
			}
		}
	}

	public class GUITexture : Component
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class AnimationClip : Object
	{
	}

	[System.Serializable]
	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float speed = 1f;
	}

	// Holds its states; nothing is animated.
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		[SerializeField]
		List<AnimationState> myStates = new List<AnimationState>();

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = new AnimationState();
			state.clip = clip;
			state.name = newName;
			myStates.Add(state);
		}

		public IEnumerator GetEnumerator()
		{
			return myStates.GetEnumerator();
		}
	}

	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation = new Color[5];
	}

	public class Mesh : Object
	{
		Vector3[] myVertices = new Vector3[0];
		int[] myTriangles = new int[0];
		Vector2[] myUv = new Vector2[0];
		Vector3[] myNormals = new Vector3[0];

		// The getters return copies, as Unity's do.
		public Vector3[] vertices {
			get { return (Vector3[])myVertices.Clone(); }
			set { myVertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}

		// As in Unity, triangles that are not whole or that name missing vertices are refused with an error.
		public int[] triangles {
			get { return (int[])myTriangles.Clone(); }
			set {
				int[] triangles = value ?? new int[0];
				if (triangles.Length % 3 != 0) {
					Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
					return;
				}
				foreach (int index in triangles)
					if (index < 0 || index >= myVertices.Length) {
						Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
						return;
					}
				myTriangles = (int[])triangles.Clone();
			}
		}

		public Vector2[] uv {
			get { return (Vector2[])myUv.Clone(); }
			set { myUv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
		}

		public Vector3[] normals {
			get { return (Vector3[])myNormals.Clone(); }
			set { myNormals = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}

		// Each vertex gets the normalized sum of the unit normals of the faces it belongs to.
		public void RecalculateNormals()
		{
			Vector3[] normals = new Vector3[myVertices.Length];
			for (int i = 0; i + 2 < myTriangles.Length; i += 3) {
				int a = myTriangles[i], b = myTriangles[i + 1], c = myTriangles[i + 2];
				Vector3 face = Vector3.Cross(myVertices[b] - myVertices[a], myVertices[c] - myVertices[a]).normalized;
				normals[a] += face;
				normals[b] += face;
				normals[c] += face;
			}
			for (int i = 0; i < normals.Length; i++)
				normals[i] = normals[i].normalized;
			myNormals = normals;
		}
	}

	// Nothing is drawn.
	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}

		public static void DrawIcon(Vector3 center, string name)
		{
		}
	}
}
