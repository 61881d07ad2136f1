using System;
using System.Collections.Generic;
using UnityEngine;

// Base of the tests: a fresh engine, preferences and timer for each test, and a player's moves.
public abstract class SceneTest : IDisposable
{
	readonly List<KeyValuePair<Type, Messenger.ReceiveMessageDelegate>> myListeners = new List<KeyValuePair<Type, Messenger.ReceiveMessageDelegate>>();

	protected SceneTest()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		Timer.pause = false;
	}

	public void Dispose()
	{
		foreach (KeyValuePair<Type, Messenger.ReceiveMessageDelegate> listener in myListeners)
			Messenger.Remove(listener.Key, listener.Value);
		Host.Reset();
	}

	// The messages of that type published from now on.
	protected List<T> Heard<T>() where T : Message
	{
		List<T> heard = new List<T>();
		Messenger.ReceiveMessageDelegate listener = m => heard.Add((T)m);
		Messenger.Listen(typeof(T), listener);
		myListeners.Add(new KeyValuePair<Type, Messenger.ReceiveMessageDelegate>(typeof(T), listener));
		return heard;
	}

	protected static void Step(int frames = 1, float deltaTime = 0.02f)
	{
		for (int i = 0; i < frames; i++)
			Host.Step(deltaTime);
	}

	// Runs frames until the condition holds; false if it never does within maxFrames.
	protected static bool StepUntil(Func<bool> condition, int maxFrames = 3000, float deltaTime = 0.02f)
	{
		for (int i = 0; i < maxFrames && !condition(); i++)
			Host.Step(deltaTime);
		return condition();
	}

	// Presses and releases the left button at a GUI position, a frame each.
	protected static void Click(float x, float y)
	{
		Host.Mouse(new Vector2(x, y));
		Host.MouseButton(0, true);
		Step();
		Host.MouseButton(0, false);
		Step();
	}

	// A new live object with a component whose fields are set before it wakes, as a scene's are.
	protected static T Make<T>(string name, Action<T> setup = null, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.active = false;
		if (parent != null)
			go.transform.parent = parent;
		T component = go.AddComponent<T>();
		if (setup != null)
			setup(component);
		go.active = true;
		return component;
	}

	// The same as a prefab asset, to be instantiated by the scripts.
	protected static T Prefab<T>(string name, Action<T> setup = null) where T : Component
	{
		T component = Host.Prefab(name).AddComponent<T>();
		if (setup != null)
			setup(component);
		return component;
	}

	protected static T At<T>(T component, float x, float y, float z = 0) where T : Component
	{
		component.transform.position = new Vector3(x, y, z);
		return component;
	}

	// An image button with its text over the whole button.
	protected static ImageButton B(string text, float x, float y)
	{
		return Make<ImageButton>(text, b => { b.text = text; b.rect = new Rect(x, y, 200, 50); b.textRect = new Rect(0, 0, 200, 50); });
	}

	// Clicks a button drawn in a group at x, y: the profile box rests at 600, 100, the popups at 660, 400.
	protected static void Press(ImageButton b, float x = 0, float y = 0)
	{
		Click(x + b.rect.x + 9, y + b.rect.y + 9);
	}

	protected static GUIManager Gui()
	{
		return Make<GUIManager>("GUI");
	}

	protected static Texture2D Image(string name)
	{
		Texture2D texture = new Texture2D(1, 1);
		texture.name = name;
		return texture;
	}

	protected static List<Drawing> Drawn(string text)
	{
		return Host.Drawn.FindAll(d => d.text == text);
	}

	protected static bool Shows(string texture)
	{
		return Host.Drawn.Exists(d => d.texture == texture);
	}

	protected static int Played(string clip)
	{
		return Host.Played.FindAll(p => p.clip == clip).Count;
	}
}
