/*
 * Builds a credits text with inline markup codes, scrolls it upward inside a clipped area and
 * leaves the screen when the back button is clicked. Awake fills creditsText.text from localized
 * headings and names. Start registers the components with GUIManager, centers the clip area and
 * starts the Scroll coroutine. Each Draw parses the markup again in FancyLabel to lay out colored,
 * font-switched labels. A ButtonClickedMessage from backButton sets myClicked, which ends
 * scrolling; one frame later the music stops and another scene loads.
 */
using UnityEngine;
using System.Collections;

public class CreditsScreen : CustomGUIComponent 
{
	public Texture2D backgroundImage;
	public GUIStaticSprite decor;
	public TextLabel creditsText;
	public ImageButton backButton;

	public float scrollSpeed = 100f;

	public Rect clipRect;

	public Font normalFont;
	public Font boldFont;
	public Font italicFont;

	/// <summary>
	/// Set once by EndCredits; it blocks repeated back clicks and is the loop condition that stops
	/// Scroll.
	/// </summary>
	bool myClicked;
	/// <summary>
	/// Created lazily and reused across draws; its font and text color are overwritten on every
	/// FancyLabel call.
	/// </summary>
	private GUIStyle fontStyle;

	public override void Draw()
	{
		GUI.DrawTexture(rect, backgroundImage);
		
		// Coordinates inside the group are relative to clipRect, and text outside it is clipped,
		// so the label scrolls in and out of view.
		GUI.BeginGroup(clipRect);
		FancyLabel(creditsText.rect, creditsText.text, TextAlignment.Center);
		GUI.EndGroup();
	}

	void OnEnable() 
	{
		// Matched by the Remove in OnDisable, so a disabled screen does not react to clicks.
		Messenger.Listen(typeof(ButtonClickedMessage), OnButtonClicked);
	}
	
	void OnDisable() 
	{
		Messenger.Remove(typeof(ButtonClickedMessage), OnButtonClicked);
	}
	
	void OnButtonClicked(Message message)
	{
		ButtonClickedMessage btnMessage = (ButtonClickedMessage)message;
		if(!myClicked && btnMessage.source == backButton)
		{
			StartCoroutine(EndCredits());
		}
	}
	
	void Awake()
	{
		InitText();
	}
	
	void InitText()
	{
		AddLocalizedGroup("CREDITS_ROLE_EXECPROD");
		AddNameOnly("Alex Morgan");
		AddSpace();

		AddLocalizedGroup("CREDITS_ROLE_ASSTPROD");
		AddNameOnly("Jordan Reeve");
		AddSpace();

		AddLocalizedGroup("CREDITS_ROLE_PROGRAMMER");
		AddNameOnly("Sam Porter");
		AddNameOnly("Casey Wren");
		AddNameOnly("Robin Hale");
		AddNameOnly("Taylor Brook");
		AddSpace();

		AddLocalizedGroup("CREDITS_ROLE_LEADARTIST");
		AddNameOnly("Morgan Ash");
		AddSpace();

		AddLocalizedGroup("CREDITS_ROLE_ARTIST");
		AddNameOnly("Riley Stone");
		AddSpace();

		AddLocalizedGroup("CREDITS_ROLE_GAME_DESIGNER");
		AddNameOnly("Jordan Reeve");
		AddNameOnly("Jamie Vale");
		AddNameOnly("Morgan Ash");
		AddSpace();

		AddLocalizedGroup("CREDITS_ROLE_LEVEL_DESIGNER");
		AddNameOnly("Drew Ellis");
		AddSpace();

		AddLocalizedGroup("CREDITS_ROLE_SOUND");
		AddNameOnly("Avery Lane");
		AddSpace();

		AddLocalizedGroup("CREDITS_ROLE_BIZDEV");
		AddNameOnly("Quinn Marsh");
		AddSpace();

		AddLocalizedGroup("CREDITS_ROLE_LEADTESTER");
		AddNameOnly("Parker Dunn");
		AddSpace();

		AddLocalizedGroup("CREDITS_ROLE_TESTER");
		AddNameOnly("Skyler Reid");
		AddNameOnly("Drew Ellis");
		AddNameOnly("Cameron Holt");
		AddNameOnly("Reese Adler (" + Localization.GetTranslation("CREDITS_ROLE_INTERN") + ")");
		AddSpace();

		AddLocalizedGroup("CREDITS_GROUP_SPECIAL");
		AddNameOnly("Blake Harper");
		AddNameOnly("Emery Cole");
		AddNameOnly(Localization.GetTranslation("CREDITS_ALL_GAMBIT_STAFF"));
	}

	void AddLocalizedGroup(string groupKey)
	{
		AddGroup(Localization.GetTranslation(groupKey));
	}

	void AddGroup(string groupName)
	{
		// Markup codes: #RRGGBBAA sets the color, #x switches to the bold font and #n back to the
		// normal one. Two blank lines follow the heading.
		creditsText.text += "#FF7777FF#x" + groupName + "#n\n\n";
	}
	
	void AddNameAndLocalizedRole(string name, string roleKey)
	{
		AddNameAndRole(name, Localization.GetTranslation(roleKey));
	}

	void AddNameAndRole(string name, string role)
	{
		// #! resets the color to the default before the name, and the role follows in italics with
		// its own color.
		creditsText.text += "#!#n" + name + "\n#FFCC00FF#i" + role + "\n\n";
	}

	void AddNameOnly(string name)
	{
		creditsText.text += "#!#n" + name + "\n";
	}

	void AddSpace()
	{
		creditsText.text += "\n\n\n";
	}

	void Start()
	{
		GUIManager.Instance.Add(this);
		GUIManager.Instance.Add(decor);

		backButton.text = Localization.GetTranslation(backButton.text);
		GUIManager.Instance.Add(backButton);

		// Keeps the configured width and height but replaces the position with a centered one.
		clipRect = GUIManager.GetCenterRectForDimension(clipRect.width, clipRect.height);

		// Starts the text 100 pixels above the bottom of this component's rect.
		creditsText._rect.y = rect.height-100f;
		StartCoroutine(Scroll(scrollSpeed));
	}

	IEnumerator Scroll(float speed)
	{
		if(speed != 0)
		{
			// One pixel per step, so speed 100 gives a wait of 0.01 s. Each WaitForSeconds lasts
			// at least one frame, so the real rate can be lower. A speed of 0 never scrolls.
			float duration = 1/speed;
			
			while(!myClicked)
			{
				yield return new WaitForSeconds(duration);
				creditsText._rect.y--;
				// yMax below 0 means the whole label has passed above the clip area, so it
				// restarts from the bottom.
				if(creditsText._rect.yMax < 0f)
				{
					creditsText._rect.y = rect.height-100f;
				}
			}
		}
	}

	IEnumerator EndCredits()
	{
		myClicked = true;
		// Waits one frame before stopping the music and changing scenes.
		yield return 0;
		BGM.Instance.StopAndDestroy();
		if(PlayerPrefsManager.justFinishedLastLevel)
			Application.LoadLevel("Teaser");
		else
			Application.LoadLevel("MainMenu");
	}

	/// <summary>
	/// Repeatedly finds the next '#' or newline from j and draws text[j..i] as one label in the
	/// current style. i is then moved to just before the code, and escape gives how far j skips
	/// past it. For "#!#nAb\n" this yields empty labels, then "Ab", then a row break.
	/// </summary>
	void FancyLabel(Rect rect, string text, TextAlignment alignment)
	{
		int i=0;
		int j=0;
		bool textChecked = false;
		bool newline = false;
		
		Color defaultColor = GUI.contentColor;
		Color c = new Color(defaultColor.r, defaultColor.g, defaultColor.b, defaultColor.a);
		
		Font defaultFont = GUI.skin.font;
		Font f = null;
		
		if(fontStyle == null)
		{
			fontStyle = new GUIStyle();
		}
		if(normalFont != null)
		{
			fontStyle.font = normalFont;
		}
		else
		{
			fontStyle.font = defaultFont;
		}
		
		// Negative bottom padding tightens the spacing between lines.
		fontStyle.padding.bottom = -5;
		
		GUILayout.BeginArea(rect);
		GUILayout.BeginVertical(GUILayout.ExpandHeight(true), GUILayout.Width(rect.width), GUILayout.MinWidth(rect.width));
		GUILayout.BeginHorizontal(GUILayout.ExpandWidth(true), GUILayout.Width(rect.width), GUILayout.MinWidth(rect.width));
		// FlexibleSpace on the left, and later on the right, centers each row.
		if(alignment == TextAlignment.Right || alignment == TextAlignment.Center)
		{
			GUILayout.FlexibleSpace();
		}
		
		while(!textChecked)
		{
			int escape = 0;
			int hash = text.IndexOf("#", j);
			int enter = text.IndexOf("\n", j);
			if(hash != -1)
			{
				if(enter == -1 || hash < enter)
				{
					i = hash;
				}
				else
				{
					i = enter;
				}
			}
			else
			{
				i = enter;
			}
			// No codes are left, so the rest of the text up to the last character is drawn as the
			// final label.
			if(i == -1)
			{
				i = text.Length-1;
				textChecked = true;
			}
			
			fontStyle.normal.textColor = c;
			
			// A font chosen by the previous code takes effect from this segment on.
			if(f != null)
			{
				fontStyle.font = f;
				f = null;
			}
			
			if(!textChecked)
			{
				if(text.Substring(i, 1) == "#")
				{	
					// "##" keeps i on the first '#', so the label includes one literal '#' and j
					// skips both characters.
					if(text.Length-i >= 2 && text.Substring(i+1, 1) == "#")
					{	
						escape = 2;
					}
					else if(text.Length-i >= 2 && text.Substring(i+1, 1) == "!")
					{
						c = new Color(defaultColor.r, defaultColor.g, defaultColor.b, defaultColor.a);
						i -= 1;
						escape = 3;
					}
					else if(text.Length-i >= 2 && text.Substring(i+1, 1) == "n")
					{
						if(normalFont != null)
						{
							f = normalFont;
						}
						else
						{
							f = defaultFont;
						}
						i -= 1;
						escape = 3;
					}
					else if(text.Length-i >= 2 && text.Substring(i+1, 1) == "x")
					{
						if(boldFont != null)
						{
							f = boldFont;
						}
						else
						{
							f = defaultFont;
						}
						i -= 1;
						escape = 3;
					}
					else if(text.Length-i >= 2 && text.Substring(i+1, 1) == "i")
					{
						if(italicFont != null)
						{
							f = italicFont;
						}
						else
						{
							f = defaultFont;
						}
						i -= 1;
						escape = 3;
					}
					else if(text.Length-i >= 10)
					{
						string rs=text.Substring(i+1, 2);
						string gs=text.Substring(i+3, 2);
						string bs=text.Substring(i+5, 2);
						string a=text.Substring(i+7, 2);
						
						// Each pair maps to 0..1, e.g. "FF" -> 255 -> 1.0. A non-hex digit gives
						// -1, which makes the check fail and stops drawing.
						float r = HexStringToInt(rs) / 255f;
						float g = HexStringToInt(gs) / 255f;
						float b = HexStringToInt(bs) / 255f;
						float al = HexStringToInt(a) / 255f;
						
						if(r >= 0 && g >= 0 && b >= 0 && al >= 0)
						{
							c = new Color(r, g, b, al);
						}
						else
						{
							Debug.Log("Invalid color sequence");
							return;
						}
						
						escape = 10;
						i-=1;
					}
					else
					{
						Debug.Log("Invalid # escape sequence");
						return;
					}
				}
				else if(text.Length-i >= 1 && text.Substring(i, 1) == "\n")
				{
					newline = true;
					i -= 1;
					escape = 2;
				}
				else
				{
					Debug.Log("Invalid escape sequence");
					return;
				}
			}
			
			string t = text.Substring(j, i-j+1);
			GUILayout.Label(t, fontStyle);
			// Adds 5 pixels for each trailing space, e.g. "ab  " gives 10 pixels.
			int k = t.Length - t.TrimEnd(new char[] { ' ' }).Length;
			GUILayout.Space(k*5);
			if(newline)
			{
				// Closes the row with trailing flexible space before starting the next row.
				if(alignment == TextAlignment.Left || alignment == TextAlignment.Center)
				{	
					GUILayout.FlexibleSpace();
				}
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal(GUILayout.ExpandWidth(true), GUILayout.Width(rect.width), GUILayout.MinWidth(rect.width));
				if(alignment == TextAlignment.Right || alignment == TextAlignment.Center)
				{
					GUILayout.FlexibleSpace();
				}
				newline = false;
			}
			j = i + escape;
		}
		if(alignment == TextAlignment.Left || alignment == TextAlignment.Center)
		{
			GUILayout.FlexibleSpace();
		}
		
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// Reads digits right to left, multiplying the place value by 16 each time. "1F" gives 15*1 +
	/// 1*16 = 31. Any non-hex character returns -1, and an empty string returns 0.
	/// </summary>
	int HexStringToInt(string hexString)
	{
		int val = 0;
		int placeholder = 1;
		
		hexString = hexString.ToUpper();
		char[] hexArray = hexString.ToCharArray(0, hexString.Length);
		
		for(int i = hexString.Length-1; i >= 0; --i)
		{
			int x = 0;
			
			// The ASCII ranges 48-57 are '0'-'9' and 65-70 are 'A'-'F'. ToUpper lets lowercase
			// digits match too.
			if(47 < hexArray[i] && hexArray[i] <  58)
			{
				x = hexArray[i] - 48;
			}
			else if(64 < hexArray[i] && hexArray[i] <  71)
			{
				x = hexArray[i] - 65 + 10;
			}
			else
			{
				return -1;
			}
			
			val = val + (x * placeholder);
			placeholder = placeholder * 16;
		}
		return val;
	}
}
