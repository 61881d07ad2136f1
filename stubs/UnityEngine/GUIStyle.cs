// Stand-in of the Unity engine: GUIStyle with its states and offsets, GUIContent, GUISkin, Font and TextAlignment.
namespace UnityEngine
{
	// Public fields, so that Instantiate copies a style deep as Unity's serializer does.
	[System.Serializable]
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState();
		public Font font;
		public int fontSize;
		public bool wordWrap;
		public RectOffset padding = new RectOffset();
		public RectOffset border = new RectOffset();

		// A style named from the skin; the stand-in's default styles are all plain.
		public static implicit operator GUIStyle(string str)
		{
			return new GUIStyle();
		}

		// A plain text metric: a character is half the font size wide, a line 1.2 times it high.
		float size { get { return fontSize > 0 ? fontSize : 16; } }

		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = Lines(content);
			int longest = 0;
			foreach (string line in lines)
				if (line.Length > longest)
					longest = line.Length;
			return new Vector2(longest * 0.5f * size + padding.horizontal, lines.Length * 1.2f * size + padding.vertical);
		}

		public float CalcHeight(GUIContent content, float width)
		{
			string[] lines = Lines(content);
			int count = lines.Length;
			if (wordWrap) {
				int perLine = Mathf.Max(1, Mathf.FloorToInt((width - padding.horizontal) / (0.5f * size)));
				count = 0;
				foreach (string line in lines)
					count += WrappedLines(line, perLine);
			}
			return count * 1.2f * size + padding.vertical;
		}

		static string[] Lines(GUIContent content)
		{
			return (content == null || content.text == null ? "" : content.text).Split('\n');
		}

		// Greedy wrapping at spaces; a word longer than a line is broken.
		static int WrappedLines(string line, int perLine)
		{
			int count = 1;
			int used = 0;
			foreach (string word in line.Split(' ')) {
				int length = word.Length;
				if (used > 0 && used + 1 + length <= perLine) {
					used += 1 + length;
					continue;
				}
				if (used > 0) {
					count++;
					used = 0;
				}
				while (length > perLine) {
					count++;
					length -= perLine;
				}
				used = length;
			}
			return count;
		}
	}

	[System.Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	[System.Serializable]
	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;

		public RectOffset()
		{
		}

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}

	public class GUIContent
	{
		public string text;

		public GUIContent()
		{
		}

		public GUIContent(string text)
		{
			this.text = text;
		}
	}

	public class GUISkin
	{
		public Font font;
	}

	public class Font : Object
	{
	}

	public enum TextAlignment
	{
		Left,
		Center,
		Right
	}
}
