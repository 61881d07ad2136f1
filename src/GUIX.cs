using UnityEngine;

/// <summary>
/// The default screen the GUI is laid out on, and how it maps onto the real one: scaled to the
/// screen's height and centred across its width.
/// </summary>
public static class GUIX
{
	public const float DefaultScreenWidth = 1920f;
	public const float DefaultScreenHeight = 1200f;

	public static float ScreenRatio;
	public static float ScaleFactor;
	// Where the default screen's left edge lies, in its own units: positive on wider screens.
	public static float ScreenStartX;
	public static Rect fullScreenRect;

	static GUIX()
	{
		Init();
	}

	public static void Init()
	{
		ScreenRatio = (float)Screen.width / (float)Screen.height;
		ScaleFactor = Screen.height / DefaultScreenHeight;
		ScreenStartX = -(DefaultScreenWidth - (DefaultScreenHeight * ((float)Screen.currentResolution.width / (float)Screen.currentResolution.height))) * 0.5f;
		fullScreenRect = new Rect(-ScreenStartX, 0f, DefaultScreenHeight * ScreenRatio, DefaultScreenHeight);
	}
}
