using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Draws the added components in the default screen's coordinates, layer by layer from 0 up,
/// each layer in the order added. A disabled layer is drawn with GUI.enabled false.
/// </summary>
public class GUIManager : MonoBehaviour
{
	public float screenStartX;

	private List<CustomGUIComponent>[] myLayers = new List<CustomGUIComponent>[5];
	private bool[] myLayerEnabled = new bool[5];

	#region Singleton
	private static GUIManager instance;
	
	private void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		Init();
	}

	public static GUIManager Instance
	{
		get {
			if (instance == null)
				Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			return instance;
		}
	}
	
	public void OnApplicationQuit()
	{
		instance = null;
	}
	#endregion

	void Init()
	{
		for (int i = 0; i < myLayers.Length; ++i)
		{
			myLayers[i] = new List<CustomGUIComponent>();
			myLayerEnabled[i] = true;
		}

		GUIX.Init();
		screenStartX = GUIX.ScreenStartX;
	}

	public static Rect GetCenterRectForDimension(float width, float height)
	{
		return new Rect((GUIX.DefaultScreenWidth - width) * 0.5f, (GUIX.DefaultScreenHeight - height) * 0.5f, width, height);
	}

	public void Add(CustomGUIComponent c)
	{
		Add(c, c.guiLayer);
	}

	public void Add(CustomGUIComponent c, int layer)
	{
		if (!myLayers[layer].Contains(c))
			myLayers[layer].Add(c);
	}

	public void Remove(CustomGUIComponent c, int layer)
	{
		myLayers[layer].Remove(c);
	}

	public void SetLayerEnabled(int layer, bool layerEnabled)
	{
		myLayerEnabled[layer] = layerEnabled;
	}

	void OnGUI()
	{
		// A point p of the default screen lands at (p.x + screenStartX) * scale, p.y * scale;
		// SpeechBubble.PointTo undoes exactly this.
		float scale = GUIX.ScaleFactor;
		GUI.matrix = Matrix4x4.TRS(new Vector3(screenStartX * scale, 0f, 0f), Quaternion.identity, new Vector3(scale, scale, 1f));

		for (int i = 0; i < myLayers.Length; ++i)
		{
			GUI.enabled = myLayerEnabled[i];
			// Drawn from a copy, as a Draw may add or remove components.
			foreach (CustomGUIComponent c in myLayers[i].ToArray())
			{
				if (c)
					c.Draw();
			}
		}

		GUI.enabled = true;
	}
}
