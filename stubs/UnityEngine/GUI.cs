// Stand-in of the Unity engine: GUI, GUIUtility, GUILayout and Event; draws are recorded in Host.Drawn, not rendered.
using System.Collections.Generic;

namespace UnityEngine
{
	// One draw of the last frame: its screen rect, text, texture name and colour.
	public struct Drawing
	{
		public string kind;
		public Rect rect;
		public string text;
		public string texture;
		public Color color;
	}

	public static class GUI
	{
		// A group or area: where its content starts and what it clips to, in GUI coordinates before the matrix.
		struct Group
		{
			public Vector2 offset;
			public Rect clip;
		}

		static readonly List<Group> myGroups = new List<Group>();
		static GUISkin mySkin = new GUISkin();
		static bool myClickTaken;

		public static Color color { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static int depth { get; set; }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		// Null gives back the default skin, as in Unity.
		public static GUISkin skin
		{
			get { return mySkin; }
			set { mySkin = value ?? new GUISkin(); }
		}

		internal static void BeginFrame()
		{
			myClickTaken = false;
		}

		internal static void BeginScript()
		{
			matrix = Matrix4x4.identity;
			color = Color.white;
			contentColor = Color.white;
			enabled = true;
			myGroups.Clear();
			GUILayout.Clear();
		}

		internal static void Reset()
		{
			BeginScript();
			BeginFrame();
			depth = 0;
			mySkin = new GUISkin();
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			// Unity draws nothing for a missing texture.
			if (image == null)
				return;
			Record("Texture", position, null, image.name, color);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			DrawText("Label", position, text, style, Hovered(position) ? style.hover : style.normal);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			DrawText("Box", position, text, style, Hovered(position) ? style.hover : style.normal);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			bool clicked = TakeClick(position);
			DrawText("Button", position, text, style, Hovered(position) ? style.hover : style.normal);
			return clicked;
		}

		// Drawn in the state it is left in, as Unity repaints after the click.
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			if (TakeClick(position))
				value = !value;
			DrawText("Toggle", position, text, style, value ? style.onNormal : Hovered(position) ? style.hover : style.normal);
			return value;
		}

		public static void BeginGroup(Rect position)
		{
			Vector2 offset = Offset;
			Rect clip = new Rect(offset.x + position.x, offset.y + position.y, position.width, position.height);
			if (myGroups.Count > 0)
				clip = Intersect(clip, myGroups[myGroups.Count - 1].clip);
			myGroups.Add(new Group { offset = new Vector2(offset.x + position.x, offset.y + position.y), clip = clip });
		}

		public static void BeginGroup(Rect position, Texture image)
		{
			DrawTexture(position, image);
			BeginGroup(position);
		}

		public static void EndGroup()
		{
			if (myGroups.Count > 0)
				myGroups.RemoveAt(myGroups.Count - 1);
		}

		// The current group's origin in GUI coordinates.
		internal static Vector2 Offset
		{
			get { return myGroups.Count > 0 ? myGroups[myGroups.Count - 1].offset : Vector2.zero; }
		}

		// The mouse in GUI coordinates, before group offsets: y flipped, then the matrix undone.
		static Vector2 Mouse
		{
			get
			{
				Vector3 m = Input.mousePosition;
				return matrix.inverse.MultiplyPoint(new Vector3(m.x, Screen.height - m.y, 0f));
			}
		}

		internal static Vector2 MouseInGroup
		{
			get { return Mouse - Offset; }
		}

		static bool Hovered(Rect position)
		{
			if (!enabled)
				return false;
			Vector2 mouse = Mouse;
			Vector2 offset = Offset;
			if (!new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height).Contains(mouse))
				return false;
			return myGroups.Count == 0 || myGroups[myGroups.Count - 1].clip.Contains(mouse);
		}

		// The first enabled control under the mouse when the left button is released takes the click.
		static bool TakeClick(Rect position)
		{
			if (myClickTaken || !Input.GetMouseButtonUp(0) || !Hovered(position))
				return false;
			myClickTaken = true;
			return true;
		}

		static void DrawText(string kind, Rect position, string text, GUIStyle style, GUIStyleState state)
		{
			Record(kind, position, text, state.background ? state.background.name : null, state.textColor * contentColor * color);
		}

		static void Record(string kind, Rect position, string text, string texture, Color tint)
		{
			Vector2 offset = Offset;
			Rect r = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
			if (myGroups.Count > 0 && !Overlaps(r, myGroups[myGroups.Count - 1].clip))
				return;
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.xMin, r.yMin, 0f));
			Vector3 b = matrix.MultiplyPoint(new Vector3(r.xMax, r.yMax, 0f));
			Rect screen = new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y));
			Host.Drawn.Add(new Drawing { kind = kind, rect = screen, text = text, texture = texture, color = tint });
		}

		static bool Overlaps(Rect a, Rect b)
		{
			return Mathf.Max(a.xMin, a.xMax) > b.xMin && Mathf.Min(a.xMin, a.xMax) < b.xMax
				&& Mathf.Max(a.yMin, a.yMax) > b.yMin && Mathf.Min(a.yMin, a.yMax) < b.yMax;
		}

		static Rect Intersect(Rect a, Rect b)
		{
			float xMin = Mathf.Max(a.xMin, b.xMin), yMin = Mathf.Max(a.yMin, b.yMin);
			return new Rect(xMin, yMin, Mathf.Max(0f, Mathf.Min(a.xMax, b.xMax) - xMin), Mathf.Max(0f, Mathf.Min(a.yMax, b.yMax) - yMin));
		}
	}

	public static class GUIUtility
	{
		// As Unity: the pivot is unclipped (group offsets added) but not put through the matrix.
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector2 p = pivotPoint + GUI.Offset;
			GUI.matrix = Matrix4x4.TRS(new Vector3(p.x, p.y, 0f), Quaternion.Euler(0f, 0f, angle), Vector3.one)
				* Matrix4x4.TRS(new Vector3(-p.x, -p.y, 0f), Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public sealed class GUILayoutOption
	{
		internal enum Kind { Width, MinWidth, ExpandWidth, ExpandHeight }

		internal readonly Kind kind;
		internal readonly float value;

		internal GUILayoutOption(Kind kind, float value)
		{
			this.kind = kind;
			this.value = value;
		}
	}

	// A one-pass layout: a cursor that moves down in a vertical group and right in a horizontal one.
	public static class GUILayout
	{
		class Group
		{
			public bool horizontal;
			public bool area;
			public GUILayoutOption[] options;
			public Vector2 start;
			public Vector2 cursor;
			// The extent across the flow: the widest element of a column, the tallest of a row.
			public float across;
		}

		static readonly List<Group> myGroups = new List<Group>();

		internal static void Clear()
		{
			myGroups.Clear();
		}

		// Layout outside any area goes in one over the whole screen.
		static Group Current
		{
			get
			{
				if (myGroups.Count == 0)
					myGroups.Add(new Group());
				return myGroups[myGroups.Count - 1];
			}
		}

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(GUILayoutOption.Kind.Width, width); }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(GUILayoutOption.Kind.MinWidth, minWidth); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(GUILayoutOption.Kind.ExpandWidth, expand ? 1f : 0f); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(GUILayoutOption.Kind.ExpandHeight, expand ? 1f : 0f); }

		public static void BeginArea(Rect screenRect)
		{
			GUI.BeginGroup(screenRect);
			myGroups.Add(new Group { area = true });
		}

		public static void EndArea()
		{
			while (myGroups.Count > 0) {
				Group g = myGroups[myGroups.Count - 1];
				myGroups.RemoveAt(myGroups.Count - 1);
				if (g.area)
					break;
			}
			GUI.EndGroup();
		}

		public static void BeginVertical(params GUILayoutOption[] options)
		{
			Begin(false, options);
		}

		public static void EndVertical()
		{
			End();
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
			Begin(true, options);
		}

		public static void EndHorizontal()
		{
			End();
		}

		public static void FlexibleSpace()
		{
		}

		public static void Space(float pixels)
		{
			Group g = Current;
			if (g.horizontal)
				g.cursor.x += pixels;
			else
				g.cursor.y += pixels;
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			Vector2 size = Sized(style.CalcSize(new GUIContent(text)), options);
			Vector2 at = Current.cursor;
			GUI.Label(new Rect(at.x, at.y, size.x, size.y), text, style);
			Advance(size);
		}

		static void Begin(bool horizontal, GUILayoutOption[] options)
		{
			Vector2 at = Current.cursor;
			myGroups.Add(new Group { horizontal = horizontal, options = options, start = at, cursor = at });
		}

		// The group ends as one element of its parent, as large as what it held.
		static void End()
		{
			if (myGroups.Count == 0 || Current.area)
				return;
			Group g = Current;
			myGroups.RemoveAt(myGroups.Count - 1);
			Vector2 size = g.horizontal
				? new Vector2(g.cursor.x - g.start.x, g.across)
				: new Vector2(g.across, g.cursor.y - g.start.y);
			Advance(Sized(size, g.options));
		}

		static void Advance(Vector2 size)
		{
			Group g = Current;
			if (g.horizontal) {
				g.cursor.x += size.x;
				g.across = Mathf.Max(g.across, size.y);
			} else {
				g.cursor.y += size.y;
				g.across = Mathf.Max(g.across, size.x);
			}
		}

		static Vector2 Sized(Vector2 size, GUILayoutOption[] options)
		{
			if (options == null)
				return size;
			foreach (GUILayoutOption o in options) {
				if (o.kind == GUILayoutOption.Kind.Width)
					size.x = o.value;
				else if (o.kind == GUILayoutOption.Kind.MinWidth)
					size.x = Mathf.Max(size.x, o.value);
			}
			return size;
		}
	}

	public sealed class Event
	{
		static readonly Event myCurrent = new Event();

		public static Event current { get { return myCurrent; } }

		// The mouse in the current group's GUI coordinates (top-left origin, the matrix undone).
		public Vector2 mousePosition { get { return GUI.MouseInGroup; } }
	}
}
