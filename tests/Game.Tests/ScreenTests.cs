/*
 * Drives the menu and screen flow: cutscenes, the level transition, the pause screen with its icon
 * tray, and the scoring page. Helpers store player 1's progress in PlayerPrefs, load English
 * strings, add a fading camera and build GUI sprites. Each test then steps frames, presses buttons
 * or clicks at screen points. It checks drawn text and textures, played clips and
 * Application.loadedLevelName. Tests call Player before making any screen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests : SceneTest
{
	static void English()
	{
		// The step lets the loader run before any translation is looked up.
		Make<LocalizationLoader>("Loc", l => { l.asset = (TextAsset)Resources.Load("english", typeof(TextAsset)); l.splitLines = 0; });
		Step();
	}

	static string T(string key)
	{
		return Localization.GetTranslation(key);
	}

	static void Player(int env, int level)
	{
		// Stores player 1's name, environment and level, then loads slot 1 into
		// PlayerPrefsManager.
		PlayerPrefs.SetString("Player1_Name", "Ann");
		PlayerPrefs.SetInt("Player1_Env", env);
		PlayerPrefs.SetInt("Player1_Level", level);
		PlayerPrefsManager.LoadFromPlayerPrefs(1);
	}

	static void Cam()
	{
		Make<ScreenFader>("Camera", f => { f.tag = "MainCamera"; f.gameObject.AddComponent<Camera>(); f.black1x1 = Image("fade"); });
	}

	static void Sheet(GUIAnimatedSprite s)
	{
		// Sprite sheet image named after the object, with a 100 by 50 rect. A loading bar built
		// this way is full at width 100.
		s.packedSpritesSheet = Image(s.name);
		s.rect = new Rect(0, 0, 100, 50);
	}

	static void Escape()
	{
		// The key is down for one step and up for the next, so the release arrives in a frame of
		// its own.
		Host.Key(KeyCode.Escape, true);
		Step();
		Host.Key(KeyCode.Escape, false);
		Step();
	}

	/// <summary>
	/// Level 1-1 and level 3-4 pick different backgrounds, stories and next scenes. At 3-4 the
	/// choice depends on whether every other level is complete.
	/// </summary>
	[Theory]
	[InlineData(1, 1, false, "cutscene_1", "CUTSCENE_1", "LevelTransition")]
	[InlineData(3, 4, false, "cutscene_trapfriends", "CUTSCENE_TRAPPED", "LevelSelection3")]
	[InlineData(3, 4, true, "cutscene_3", "CUTSCENE_3", "LevelTransition")]
	public void CutsceneTypesItsStoryThenFadesToTheNextScene(int env, int level, bool saved, string background, string story, string next)
	{
		// Completion keys are zero-based: environments 0..2 with levels 0..3, stopping at level 2
		// in environment 2, each stored as 100.
		Player(env, level);
		// Every level before the last one complete.
		for (int e = 0; saved && e < 3; e++)
			for (int l = 0; l < 4 && (e < 2 || l < 3); l++)
				PlayerPrefs.SetFloat("Player1_Completion_" + e + "_" + l, 100f);
		// A 16:9 screen as high as the default one: the 2:1 background fits the default width, and
		// the GUI is drawn GUIX.ScreenStartX further right.
		Screen.SetResolution(2134, 1200, true);
		Gui();
		English();
		Cam();
		Make<HintBoxManager>("Hints");
		SpeechBubble bubble = Prefab<SpeechBubble>("Bubble", b => b.gameObject.AddComponent<AudioSource>());
		Cutscene cutscene = Make<Cutscene>("Cutscene", c => {
			c.black1x1 = Image("black");
			c.bubblePrefabs = new[] { bubble, bubble, bubble };
			c.buttonSkip = B("Skip", 0, 0);
		});
		// After 101 steps the first letter of the story has been typed into the bubble.
		Step(101);
		Assert.Equal(1920, cutscene.rect.width);
		Assert.True(Shows(background));
		SpeechBubble shown = (SpeechBubble)Object.FindObjectOfType(typeof(SpeechBubble));
		Assert.Equal(T(story).Substring(0, 1), shown.text);
		Assert.Equal("Skip", cutscene.buttonSkip.text);
		// Skip is pressed shifted by GUIX.ScreenStartX. Within 1500 steps the button reads
		// Continue and the whole story is shown.
		Press(cutscene.buttonSkip, GUIX.ScreenStartX);
		Assert.True(StepUntil(() => cutscene.buttonSkip.text == "Continue", 1500));
		Assert.Equal(T(story), shown.text);
		// Continue fades to full black, and only after that is the next scene loaded.
		Press(cutscene.buttonSkip, GUIX.ScreenStartX);
		Assert.True(StepUntil(() => Host.Drawn.Exists(d => d.texture == "fade" && d.color.a == 1f), 60));
		Assert.NotEqual(next, Application.loadedLevelName);
		Assert.True(StepUntil(() => Application.loadedLevelName == next, 40));
	}

	[Fact]
	public void TransitionLoadsTheLevelUnderItsProgressBarAndLeavesOnClick()
	{
		Player(2, 3);
		Gui();
		English();
		Cam();
		Make<CustomCursor>("Cursor");
		// The level holds its own GUI, camera and game, as a level's scene does.
		Host.Scenes["Level2-3"] = () => { Gui(); Cam(); Make<MainGame>("Game"); };
		List<GameStartMessage> started = Heard<GameStartMessage>();
		LevelTransition transition = Make<LevelTransition>("Transition", t => {
			t.loadingBox = Make<GUIAnimatedSprite>("Box", Sheet);
			t.loadingBar = Make<GUIAnimatedSprite>("Bar", Sheet);
			t.twitterBird = Make<GUIAnimatedSprite>("Bird", Sheet);
			t.loadingBarText = Make<TextLabel>("BarText");
			t.levelNumber = Make<TextLabel>("Number");
			t.levelHint = Make<TextLabel>("Hint");
			t.triviaKeys = new[] { "LOADING_TRIVIA_2" };
		});
		// After the first step the level number, trivia hint and loading text are set.
		Step();
		Assert.Equal("Level 2-3", transition.levelNumber.text);
		Assert.Equal(T("LOADING_TRIVIA_2"), transition.levelHint.text);
		Assert.Equal("Loading...", transition.loadingBarText.text);
		// The level loads beneath the transition, and the game timer stays paused while the bar
		// fills.
		Assert.True(StepUntil(() => Application.loadedLevelName == "Level2-3", 100));
		int logged = Host.Log.Count;
		Assert.True(Timer.pause);
		Assert.True(StepUntil(() => transition.loadingBarText.text == "Click to continue", 200));
		// Nothing is logged while the bar fills to its full width of 100.
		Assert.Equal(logged, Host.Log.Count);
		Assert.Equal(100, transition.loadingBar.rect.width);
		Assert.Single(Drawn("Click to continue"));
		// A click fades out and removes the transition and unpauses the timer; the game starts a
		// step later.
		Click(0, 0);
		Step(40);
		Assert.True(Shows("fade"));
		Assert.True(StepUntil(() => !transition, 40));
		Assert.Empty(Drawn("Click to continue"));
		Assert.False(Timer.pause);
		Step();
		Assert.Single(started);
		// The black lifts within 3 s of the click.
		Step(60);
		Assert.False(Shows("fade"));
	}

	static PauseScreen Pause()
	{
		Gui();
		English();
		Make<BGM>("BGM");
		return Make<PauseScreen>("Pause", p => {
			p.buttonResume = Button(0);
			p.buttonRestart = Button(100);
			p.buttonHowToPlay = Button(200);
			p.buttonQuit = Button(300);
		});
	}

	static PauseScreenButton Button(float y)
	{
		// Each button is 200 by 50 at x 0. Heights 0, 100, 200 and 300 stack Resume, Restart, How
		// To Play and Quit.
		return Make<PauseScreenButton>("Button", b => { b.buttonRect = new Rect(0, y, 200, 50); b.enabled = false; });
	}

	[Fact]
	public void EscapePausesAndResumesAndHelpReturnsToThePause()
	{
		Player(1, 1);
		PlayerPrefs.SetInt("Player1_SeenAbility", 1);
		PlayerPrefs.SetInt("Player1_SeenPowerUp", 1);
		PauseScreen pause = Pause();
		Make<HelpUI>("Help", h => { h.pages = new[] { null, null, null, Image("page") }; h.backButton = B("Back", 0, 1000); });
		ImageButton probe = B("Probe", 500, 500);
		GUIManager.Instance.Add(probe, 1);
		List<ButtonClickedMessage> clicks = Heard<ButtonClickedMessage>();
		pause.isEnabled = true;
		// Escape pauses with timeScale 0. While paused, the probe button on layer 1 takes no
		// clicks.
		Escape();
		Assert.True(pause.pause);
		Assert.Equal(0, Time.timeScale);
		Assert.Single(Drawn("Resume"));
		Press(probe);
		Assert.Empty(clicks);
		Escape();
		Assert.False(pause.pause);
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(Drawn("Resume"));
		Press(probe);
		Assert.Single(clicks);

		Escape();
		// (9, 9) lies in Resume's rect, so the click unpauses.
		Click(9, 9);
		Assert.False(pause.pause);
		Escape();
		// (9, 209) hits How To Play and shows the help page. (9, 1009) hits the Back button at y
		// 1000 and returns to the pause menu.
		Click(9, 209);
		Step();
		Assert.True(Shows("page"));
		Assert.Empty(Drawn("Resume"));
		Click(9, 1009);
		Step();
		Assert.False(Shows("page"));
		Assert.Single(Drawn("Resume"));
	}

	[Theory]
	[InlineData(109, "LevelTransition")]
	[InlineData(309, "LevelSelection2")]
	public void RestartAndQuitLeaveThePausedLevel(float y, string scene)
	{
		// y 109 hits Restart and y 309 hits Quit, which opens the selection screen of environment
		// 2. Either way time runs again and BGM is gone.
		Player(2, 1);
		Pause().isEnabled = true;
		Escape();
		Click(9, y);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Assert.False(BGM.Instance);
	}

	static QuickIcon Icon(string name, float x)
	{
		return Make<QuickIcon>(name, i => {
			// rect places the icon within the tray at x.
			i.rect = new Rect(x, 0, 100, 100);
			i.iconRect = new Rect(0, 0, 100, 100);
			i.iconImage = Image(name);
			i.tooltipRect = i.tooltipTextRect = new Rect(0, 0, 100, 20);
		});
	}

	[Fact]
	public void TrayAppearsWithThePauseScreenAndPausesAndMutes()
	{
		Player(1, 1);
		PlayerPrefs.SetFloat("VolumeSfx", 0.5f);
		PauseScreen pause = Pause();
		QuickIconTray tray = Make<QuickIconTray>("Tray", t => {
			// The tray starts at 1500, so the pause icon at 0 spans 1500..1600 and the sound icon
			// at 200 spans 1700..1800.
			t.rect = new Rect(1500, 0, 400, 100);
			t.iconPause = Icon("pauseIcon", 0);
			t.iconSound = Icon("soundIcon", 200);
		});
		Step(5);
		// The tray stays hidden until the pause screen is enabled.
		Assert.False(Shows("pauseIcon"));
		pause.isEnabled = true;
		Step(2);
		Assert.True(Shows("pauseIcon"));
		// Hovering the sound icon shows Mute. Clicking mutes to volume 0 and shows Unmute, and
		// clicking again restores the stored 0.5.
		Host.Mouse(new Vector2(1709, 9));
		Step();
		Assert.Single(Drawn("Mute"));
		Click(1709, 9);
		Assert.True(tray.iconSound.disabled);
		Assert.Single(Drawn("Unmute"));
		Assert.Equal(0f, tray.iconPause.audio.volume);
		Click(1709, 9);
		Assert.Single(Drawn("Mute"));
		Assert.Equal(0.5f, tray.iconPause.audio.volume);
		// The pause icon pauses the game, disables itself and offers Resume as its tooltip.
		Click(1509, 9);
		Assert.True(pause.pause);
		Assert.True(tray.iconPause.disabled);
		Assert.Equal("Resume", tray.iconPause.tooltipText);
	}

	/// <summary>
	/// Builds a scoring page over a pool of friends, 4 by default. After two steps it sets the
	/// saved count and sends one death message per dead friend.
	/// </summary>
	static ScoringPage Scoring(int saved, int dead, int friends = 4)
	{
		Gui();
		English();
		Make<MainGame>("Game");
		Make<FriendManager>("Friends", m => {
			m.friendPrefabs = new[] { Prefab<Friend>("Cat", f => { f.gameObject.AddComponent<Platformer3DController>(); f.wayPointPrefab = Host.Prefab("Way").transform; }) };
			m.numberOfFriends = new[] { friends };
		});
		FriendsSavedCounter counter = Make<FriendsSavedCounter>("Counter", c => {
			c.friendTrappedImage = c.friendExtraImage = Image("f");
			c.circleGlowEffectsPrefab = c.deathIconPrefab = Prefab<GUIAnimatedSprite>("glow", Sheet);
		});
		ScoringPage page = Make<ScoringPage>("Scoring", s => {
			s.gameObject.AddComponent<AudioSource>();
			s.gameObject.AddComponent<GUIStuffMover>();
			s.sfxGameWin = new AudioClip("win");
			s.winStamp = s.loseStamp = Make<GUIAnimatedSprite>("stamp", Sheet);
			s.savedIconPrefab = Prefab<GUIAnimatedSprite>("saved", Sheet);
			s.ripIconPrefab = Prefab<GUIAnimatedSprite>("rip", Sheet);
			s.missIconPrefab = Prefab<GUIAnimatedSprite>("miss", Sheet);
			s.commentText = Make<TextLabel>("Comment");
			s.friendText = Make<TextLabel>("Friends");
			s.buttonReplay = B("Replay", 0, 1000);
			s.buttonNext = B("Next", 300, 1000);
			s.buttonReturn = B("Return", 600, 1000);
			s.buttonRetry = B("Retry", 900, 1000);
		});
		Step(2);
		counter.savedCount = saved;
		for (int i = 0; i < dead; i++)
			new FriendDiedMessage(null);
		return page;
	}

	static string[] Comments(string grade)
	{
		// Looks up the three comment lines for a grade; F and f give the same keys.
		return new[] { 1, 2, 3 }.Select(i => T("SCORING_" + grade.ToUpper() + "_" + i)).ToArray();
	}

	[Fact]
	public void ScoringShowsGradeFriendsAndButtonsOnClear()
	{
		Player(2, 1);
		// 12 friends with 9 saved and 1 dead give grade b on a win.
		ScoringPage page = Scoring(9, 1, 12);
		new GameClearMessage();
		Assert.True(StepUntil(() => Drawn("Next").Count > 0, 400));
		Assert.True(Shows("menu_scoring_bg_win"));
		Assert.True(Shows("menu_scoring_grade_b"));
		Assert.Contains(page.commentText.text, Comments("b"));
		// There is one miss icon per friend (12), plus separate icons for the 9 saved and the 1
		// dead.
		Assert.Equal(new[] { 12, 9, 1 }, new[] { "miss", "saved", "rip" }.Select(n => Host.Drawn.Count(d => d.texture == n)));
		// Four friends to a row.
		Assert.All(Host.Drawn.Where(d => d.texture == "miss").GroupBy(d => d.rect.y), row => Assert.Equal(4, row.Count()));
		Assert.Single(Drawn("Friends saved"));
		Assert.Single(Drawn("Replay"));
		// A win offers Replay but not Retry, and plays the win clip once.
		Assert.Empty(Drawn("Retry"));
		Assert.Equal(1, Played("win"));
	}

	[Theory]
	[InlineData(4, 0, true, "a", 0, "LevelTransition")]
	[InlineData(2, 0, true, "c", 1, "LevelSelection2")]
	[InlineData(1, 0, true, "d", 0, "LevelTransition")]
	[InlineData(1, 3, false, "d", 2, "LevelSelection2")]
	[InlineData(0, 4, false, "F", 3, "LevelTransition")]
	public void ScoringGradesAndButtons(int saved, int dead, bool win, string grade, int button, string scene)
	{
		// With 4 friends, 4 saved is a, 2 is c, and 1 is d whether the game is won or lost; 0
		// saved with all dead is F.
		Player(2, 1);
		ScoringPage page = Scoring(saved, dead);
		if (win)
			new GameClearMessage();
		else
			new GameOverMessage();
		// Index 0..3 picks Replay, Next, Return or Retry.
		ImageButton pressed = new[] { page.buttonReplay, page.buttonNext, page.buttonReturn, page.buttonRetry }[button];
		Assert.True(StepUntil(() => Drawn(pressed.text).Count > 0, 400));
		Assert.True(Shows(win ? "menu_scoring_bg_win" : "menu_scoring_bg_lose"));
		Assert.True(Shows("menu_scoring_grade_" + grade));
		Assert.Contains(page.commentText.text, Comments(grade));
		Press(pressed);
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Theory]
	[InlineData(false, "Continue", "Ending1")]
	[InlineData(true, "Next", "LevelSelection3")]
	public void TheLastStageLeadsToTheEndingUntilItIsSeen(bool seen, string next, string scene)
	{
		// Level 3-4 ends the game, so the ending flag decides where Next leads.
		Player(3, 4);
		if (seen)
			PlayerPrefs.SetInt("Player1_SeenEnding", 1);
		ScoringPage page = Scoring(4, 0);
		new GameClearMessage();
		Assert.True(StepUntil(() => Drawn(next).Count > 0, 400));
		Assert.True(Shows("menu_scoring_grade_a"));
		// Replay is shown only once the ending has been seen.
		Assert.Equal(seen, Drawn("Replay").Count > 0);
		Press(page.buttonNext);
		Assert.Equal(scene, Application.loadedLevelName);
		if (!seen) {
			// The credits after the ending lead on to the Teaser.
			Step();
			Press(MenuTests.Credits().backButton);
			Step();
			Assert.Equal("Teaser", Application.loadedLevelName);
		}
	}
}
