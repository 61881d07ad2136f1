using UnityEngine;
using System.Collections;

/// <summary>
/// Loading screen between levels: fades in, loads the next scene additively under a simulated
/// progress bar, then waits for a click before destroying itself.
/// </summary>
public class LevelTransition : CustomGUIComponent
{
	public Texture2D backgroundImage;
	public GUIAnimatedSprite loadingBox;
	public GUIAnimatedSprite loadingBar;
	public GUIAnimatedSprite twitterBird;
	public TextLabel loadingBarText;
	public TextLabel levelNumber;
	public TextLabel levelHint;
	public string[] triviaKeys;

	private string myLevelText;
	private bool myClicked;
	private bool myLoadFinished;
	private Camera myCamera;
	private float myLastProgressWidth;
	private float myNextProgressWidth;
	private float myLerpTime;
	private float myLoadingBarMaxWidth;


	#region MonoBehavior Functions ------------------------------

	void Awake()
	{
		PlayerPrefsManager.Init();
	}

	IEnumerator Start()
	{
		if (BGM.Instance)
			BGM.Instance.StopAndDestroy();			// Stop bgm

		loadingBarText.text = Localization.GetTranslation("LOADING_LOADING");

		// Re-calculate panels' parameters
		myLoadingBarMaxWidth = loadingBar.rect.width;
		loadingBox.rect = GUIManager.GetCenterRectForDimension(loadingBox.rect.width, loadingBox.rect.height);
		// Shifts the box down by its own height from the centred position so the level number
		// above it and the bird above that sit near the middle.
		loadingBox._rect.y += loadingBox.rect.height;
		
		// Initialize level info
		if (PlayerPrefsManager.CurrentEnv == 0)
			levelNumber.text = Localization.GetTranslation("LOADING_PROLOGUE");
		else
			levelNumber.text = Localization.GetTranslation("LOADING_LEVEL") + " " + PlayerPrefsManager.CurrentEnv + "-" + PlayerPrefsManager.CurrentLevel;

		
		levelNumber.rect = GUIManager.GetCenterRectForDimension(levelNumber.rect.width, levelNumber.rect.height);
		// The level number sits directly on top of the loading box, so the box must be positioned
		// first.
		levelNumber._rect.y = loadingBox.rect.y - levelNumber.rect.height;

		// Trivia/Hint on level
		int hintNo = Random.Range(0, triviaKeys.Length);
		// Random.Range with ints excludes the upper bound, so hintNo is always a valid index; an
		// empty triviaKeys array would still fail here.
		levelHint.text = Localization.GetTranslation(triviaKeys[hintNo]);
		

		// Twitter bird
		twitterBird.rect = GUIManager.GetCenterRectForDimension(twitterBird.rect.width, twitterBird.rect.height);
		// Stacked above the level number with a 25-pixel gap, so it depends on the level number
		// rect computed above.
		twitterBird._rect.y = levelNumber.rect.y - twitterBird.rect.height - 25;

		// Add component to draw list
		GUIManager.Instance.Add(this, 3);
		GUIManager.Instance.Add(twitterBird, 3);

		// Store the camera seperately because we will destroy ourself later
		myCamera = Camera.main;

		// Initialize progress bar to 0% width
		loadingBar._rect.width = 0;

		// Unload unneeded resources from RAM before loading new level
		yield return Resources.UnloadUnusedAssets();

		// Load scene via a named string
		string levelName = PlayerPrefsManager.GetCurrLevelName();

		// Keeps the screen up for at least 1.5 seconds even when the load would be quick.
		yield return new WaitForSeconds(1.5f);


		Timer.pause = true;

		// Asynchronously load scene
		Application.backgroundLoadingPriority = ThreadPriority.Normal;
		// Additive loading keeps this object and its camera alive while the new scene comes in;
		// CleanUp removes them afterwards.
		AsyncOperation op = Application.LoadLevelAdditiveAsync(levelName);

		// Simulated progress bar
		for (float t = 0; !op.isDone; )
		{
			// Simulated progress: t grows by 0.5 per second and is capped at 0.9, so the bar
			// reaches 90% after about 1.8 seconds and stays there until the load is done.
			myNextProgressWidth = t * myLoadingBarMaxWidth;
			t += 0.5f * Time.deltaTime;
			t = Mathf.Clamp(t, 0, 0.9f);
			yield return 0;
		}

		// Force progress bar visual to 100%
		myNextProgressWidth = myLoadingBarMaxWidth;

		// Cleanup
		CleanUp();
	}

	public override void Draw()
	{
		GUI.DrawTexture(GUIX.fullScreenRect, backgroundImage);
		loadingBox.Draw();

		// Progress bar and its text are drawn inside the loading box
		GUI.BeginGroup(loadingBox.rect);
		loadingBar.Draw();
		loadingBarText.Draw();
		GUI.EndGroup();

		levelNumber.Draw();
		levelHint.Draw();
	}

	void CleanUp()
	{
		// Destroy camera
		if (myCamera)
		{
			Object.Destroy(myCamera.gameObject);
		}

		// Move cursor into previously created GUI for drawing
		GameObject o = GameObject.Find("GUI");
		if (o)
			CustomCursor.Instance.transform.parent = o.transform;
	}

	void Update()
	{
		// Sanity check
		if (this == null)
			return;

		// Update progress bar
		if (myLastProgressWidth < myNextProgressWidth)
		{
			// myLerpTime counts seconds, so each step from the last width to the target takes
			// about one second.
			loadingBar._rect.width = Mathf.Lerp(myLastProgressWidth, myNextProgressWidth, myLerpTime);
			myLerpTime += Time.deltaTime;
		}

		// Once the lerp finishes, the current target becomes the new starting width, and the next
		// target is chased from there.
		if (myLerpTime >= 1f)
		{
			float width = myNextProgressWidth;

			myLastProgressWidth = width;
			loadingBar._rect.width = width;

			myLerpTime = 0;
		}

		// The click prompt appears only after the bar has visibly reached full width, not when the
		// load itself completes.
		if (!myLoadFinished  && loadingBar._rect.width >= myLoadingBarMaxWidth)
		{
			myLoadFinished = true;
			loadingBarText.text = Localization.GetTranslation("LOADING_CLICK_TO_CONT");
		}

		if (myLoadFinished && !myClicked && Input.GetMouseButtonDown(0))
		{
			// myClicked stops further clicks from starting Exit again during its 1.5-second fade.
			StartCoroutine(Exit());
			myClicked = true;
		}
	}

	IEnumerator Exit()
	{
		Camera.main.SendMessage("FadeOut", 1f);
		yield return new WaitForSeconds(1.5f);
		GUIManager.Instance.Remove(this, 3);
		GUIManager.Instance.Remove(twitterBird, 3);
		// Resumes the timer that was paused before loading began.
		Timer.pause = false;

		Destroy(gameObject);
	}
	#endregion
}
