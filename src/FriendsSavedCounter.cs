/*
 * A HUD row of friend icons that counts saved and dead friends from messages and decides when the
 * level is lost. Start waits a frame, reads the pooled friend count, and builds one glow sprite,
 * one death sprite and one icon rect per friend. It then waits for the objective display before
 * sliding the row into place. A save glows on the next icon and, half a second later, redraws that
 * icon as saved and re-lays the row. A death places a death sprite counting from the right end.
 * Both handlers stop counting after game over.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class FriendsSavedCounter : CustomGUIComponent 
{
	public Texture2D friendTrappedImage;
	public Texture2D friendSavedImage;
	public Texture2D friendExtraImage;
	public GUIAnimatedSprite circleGlowEffectsPrefab;
	public GUIAnimatedSprite deathIconPrefab;
	public int minFriendToSave = 1;
	public bool visible = true;
	public float imagesHorizontalGap;
	public bool isTutorial;
	private const float myGlowTime = 1.337f;
	private const float myIconStart = 495f;
	private const float myIconEnd = 1083f;

	private float myIconBerpProgress;
	private int myCount;
	private int myLateCount;
	private int myDeathCount;
	private int myMaxFriends;
	private bool myGameOver;
	private List<Rect> myIconRect = new List<Rect>();
	private List<GUIAnimatedSprite> myStarEffect = new List<GUIAnimatedSprite>();
	private List<GUIAnimatedSprite> myDieIcon = new List<GUIAnimatedSprite>();

	#region Singleton
	/// <summary>
	/// Awake keeps the first instance and destroys any later duplicate; OnApplicationQuit clears
	/// it.
	/// </summary>
	static FriendsSavedCounter instance;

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

	public static FriendsSavedCounter Instance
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

	public int savedCount
	{
		get { return myCount; }
		set { myCount = value; }
	}

	public int deathCount
	{
		get { return myDeathCount; }
	}

	public int maxCount
	{
		get { return myMaxFriends; }
	}

	void Init()
	{

	}

	void OnEnable()
	{
		Messenger.Listen(typeof(FriendSavedMessage), new Messenger.ReceiveMessageDelegate(OnFriendSaved));
		Messenger.Listen(typeof(FriendDiedMessage), new Messenger.ReceiveMessageDelegate(OnFriendDied));
		Messenger.Listen(typeof(GameClearMessage), new Messenger.ReceiveMessageDelegate(OnGameEnd));
	}

	void OnDisable()
	{
		Messenger.Remove(typeof(FriendSavedMessage), new Messenger.ReceiveMessageDelegate(OnFriendSaved));
		Messenger.Remove(typeof(FriendDiedMessage), new Messenger.ReceiveMessageDelegate(OnFriendDied));
		Messenger.Remove(typeof(GameClearMessage), new Messenger.ReceiveMessageDelegate(OnGameEnd));
	}

	void OnFriendSaved(Message message)
	{
		if (myGameOver)
			return;

		// myCount still holds the pre-increment value here, so the first save glows at index 0.
		StartCoroutine(PlayGlowEffects(myCount));

		// Fires on the save that reaches the minimum: with minFriendToSave 3, this is the save
		// handled while myCount is 2.
		if (myCount == minFriendToSave-1 && !isTutorial)
			new AllFriendsSavedMessage();

		myCount += 1;
	}

	void OnFriendDied(Message message)
	{
		if (myGameOver)
			return;

		StartCoroutine(PlayDieIcon(myDeathCount));
		myDeathCount += 1;

		// The game is over once too few friends can still be saved: with 5 friends and a minimum
		// of 3, the third death leaves 2 and ends the game.
		if (myMaxFriends - myDeathCount < minFriendToSave) {
			myGameOver = true;
			new GameOverMessage();
		}
	}

	void OnGameEnd(Message message)
	{
		// Stops and removes the glow of every slot, including looping blinks started by BlinkIcon.
		for (int i = 0; i < myMaxFriends; i += 1) {
			myStarEffect[i].Stop();
			GUIManager.Instance.Remove(myStarEffect[i], 1);
		}
	}

	IEnumerator PlayGlowEffects(int index)
	{
		float iconX = rect.x + (friendTrappedImage.width + imagesHorizontalGap) * index;
		float iconY = rect.y;
		// StartCoroutine runs this body up to the first yield immediately, so count captures
		// myCount before OnFriendSaved increments it.
		int count = myCount;
		
		// The glow sits 27 left of and 15 above the slot, and slots are spaced by trapped-image
		// width plus gap.
		myStarEffect[index].SetPosition(iconX - 27, iconY - 15);
		GUIManager.Instance.Add(myStarEffect[index], 1);
		myStarEffect[index].Play();
		yield return new WaitForSeconds(.5f);

		GUIManager.Instance.Remove(myStarEffect[index], 1);
		// The saved icon takes the trapped-image width, which can resize an extra icon and shift
		// the icons after it, so the row is re-laid.
		myIconRect[count] = new Rect(myIconRect[count].x,myIconRect[count].y,friendTrappedImage.width,myIconRect[count].height);
		AdjustIcons();
		// myLateCount trails myCount by the glow time, so Draw shows the saved image only after
		// the glow ends.
		myLateCount = myCount;
	}

	public void BlinkIcon(int index)
	{
		if (index >= myStarEffect.Count)
			return;
		
		float iconX = rect.x + (friendTrappedImage.width + imagesHorizontalGap) * index;
		float iconY = rect.y;
		
		myStarEffect[index].SetPosition(iconX - 27, iconY - 15);
		GUIManager.Instance.Add(myStarEffect[index], 1);
		myStarEffect[index].wrapMode = WrapMode.Loop;
		myStarEffect[index].Reset();
		myStarEffect[index].Play();
	}

	/// <summary>
	/// Returns the icon center in the same coordinates as rect, adding the row offset because icon
	/// rects are relative to the GUI group.
	/// </summary>
	public Vector2 GetIconCenterPosAtIndex(int index)
	{
		Rect iconRect = myIconRect[index];
		return new Vector2(
			(iconRect.xMin + iconRect.xMax) * 0.5f + rect.x,
			(iconRect.yMin + iconRect.yMax) * 0.5f + rect.y);
	}

	IEnumerator PlayDieIcon(int index)
	{
		AdjustDieIcon(index);
		GUIManager.Instance.Add(myDieIcon[index], 1);
		myDieIcon[index].Reset();
		myDieIcon[index].Play();
		yield return 0;
	}

	IEnumerator Start()
	{
		// A progress of 1 means no slide; Update does nothing until progress is reset to 0 below.
		myIconBerpProgress = 1;
		yield return new WaitForEndOfFrame();
		GUIManager.Instance.Add(this, 1);
		myMaxFriends = FriendManager.Instance.numberOfFriendsInstantiated;

		float step = 0;
		for (int i = 0; i < myMaxFriends; i += 1)
		{
			GUIAnimatedSprite lightEffect = (GUIAnimatedSprite)Instantiate(circleGlowEffectsPrefab);
			myStarEffect.Add(lightEffect);
			
			GUIAnimatedSprite trappedIcon = (GUIAnimatedSprite)Instantiate(deathIconPrefab);
			myDieIcon.Add(trappedIcon);
			
			float width, height;
			// The first minFriendToSave slots use the trapped image and the rest use the extra
			// image, and each slot advances step by its width plus the gap.
			if (i < minFriendToSave) {
				width = friendTrappedImage.width;
				height = friendTrappedImage.height;
			}
			else {
				width = friendExtraImage.width;
				height = friendExtraImage.height;
			}
			
			myIconRect.Add(new Rect(step, 0, width, height));
			step += width + imagesHorizontalGap;
		}
		// Total width of the mixed slots minus the trailing gap: 3 trapped icons of width 50 and 2
		// extra icons of width 40 with gap 10 give 180+100-10=270.
		float _w = (friendTrappedImage.width + imagesHorizontalGap) * minFriendToSave + 
			(friendExtraImage.width + imagesHorizontalGap) * (myMaxFriends - minFriendToSave) - imagesHorizontalGap;
		float _h = friendTrappedImage.height;
		SetSize(_w, _h);
		
		// Centers the row using that size, then pins y to the start height and resets width to
		// trapped-width spacing for all friends.
		Rect rect = GUIManager.GetCenterRectForDimension(this.rect.width, this.rect.height);
		rect.y = myIconStart;
		rect.width = (friendTrappedImage.width + imagesHorizontalGap) * myMaxFriends - imagesHorizontalGap;
		this.rect = rect;

		// The slide begins only after MainGame reports that the objective display has finished.
		while (!MainGame.Instance.finishedObjectiveDisplay)
			yield return 0;
		
		myIconBerpProgress = 0;
	}

	public void Update()
	{
		if (myIconBerpProgress < 1) {
			// Progress grows by Time.deltaTime, so the move from myIconStart toward myIconEnd
			// lasts about one second.
			float y = Easing.Berp(myIconStart, myIconEnd, myIconBerpProgress);
			myIconBerpProgress += Time.deltaTime;
			
			Rect myRect = rect;
			myRect.y = y;
			rect = myRect;
		}
	}

	public override void Draw ()
	{
		if (!visible) return;
		GUI.BeginGroup(rect);
		for (int i = 0; i < myMaxFriends; i += 1) 
		{
			// Slots below myLateCount show the saved image, the remaining required slots show the
			// trapped image, and the others show the extra image.
			if (i < myLateCount)
				GUI.DrawTexture(myIconRect[i], friendSavedImage);
			else if (i < minFriendToSave)
				GUI.DrawTexture(myIconRect[i], friendTrappedImage);
			else
				GUI.DrawTexture(myIconRect[i], friendExtraImage);
		}
		GUI.EndGroup();
	}

	private void AdjustIcons()
	{
		// Re-packs the icons left to right by their current widths, recenters the row horizontally
		// while keeping its y and width, then moves existing death sprites to match.
		float step = 0;
		for (int i = 0; i < myMaxFriends; i += 1) {
			Rect iconRect = myIconRect[i];
			iconRect.x = step;
			myIconRect[i] = iconRect;
			step += myIconRect[i].width + imagesHorizontalGap;
		}
		step -= imagesHorizontalGap;
		Rect rect = GUIManager.GetCenterRectForDimension(step, this.rect.height);
		rect.y = this.rect.y;
		rect.width = this.rect.width;
		this.rect = rect;
		
		for (int i = 0; i < myDeathCount; i += 1)
			AdjustDieIcon(i);
	}

	private void AdjustDieIcon(int index)
	{
		// Death sprites fill slots from the right, so death 0 sits on the last slot. The death at
		// index max minus min lands on slot min-1, the last required icon, and uses an offset of
		// 25 instead of 37: with 5 friends and a minimum of 3, that is the third death.
		float plusWidth = 37;
		if (index == myMaxFriends-minFriendToSave)
			plusWidth = 25;
		
		float iconX = rect.x + myIconRect[myMaxFriends-index-1].x - plusWidth;
		float iconY = rect.y + myIconRect[myMaxFriends-index-1].y - 40;
		myDieIcon[index].SetPosition(iconX, iconY);
	}
}
