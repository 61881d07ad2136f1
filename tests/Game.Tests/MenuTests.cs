/*
 * Tests the main menu, the localization loader, the credits screen and the save slots. Each test
 * builds objects with the SceneTest helpers, runs frames and clicks, and checks what the host
 * recorded as drawn, loaded or quit. Player seeds a save slot in preferences, and Menu assembles a
 * whole main menu. Preferences start empty in every test, so each test's setup alone decides which
 * slots exist.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	MainMenu myMenu;

	static TextAsset English()
	{
		return (TextAsset)Resources.Load("english", typeof(TextAsset));
	}

	/// <summary>
	/// Writes the slot's name and environment keys; the tests treat a slot written this way as an
	/// existing player.
	/// </summary>
	static void Player(int slot, string name, int env = 1)
	{
		PlayerPrefs.SetString("Player" + slot + "_Name", name);
		PlayerPrefs.SetInt("Player" + slot + "_Env", env);
	}

	/// <summary>
	/// Steps one frame after building everything, so the components wake and the translated labels
	/// are drawn before a test presses anything.
	/// </summary>
	void Menu()
	{
		Gui();
		Make<LocalizationLoader>("Loc", l => { l.asset = English(); l.splitLines = 0; });
		Make<BGM>("BGM", b => b.defaultClip = new AudioClip("music"));
		// The main buttons sit 100 apart vertically, so a press at a button's corner plus 9 lands
		// on that button only.
		myMenu = Make<MainMenu>("Menu", m => {
			m.buttonContinue = B("MENU_MAIN_CONTINUE", 0, 0);
			m.buttonNewGame = B("MENU_MAIN_NEWGAME", 0, 100);
			m.buttonOptions = B("MENU_MAIN_OPTIONS", 0, 200);
			m.buttonCredits = B("MENU_MAIN_CREDITS", 0, 300);
			m.buttonQuit = B("MENU_MAIN_EXIT", 0, 400);
			m.buttonChange = B("MENU_MAIN_CHANGE", 0, 500);
			m.txtWelcomeBack = Make<TextLabel>("Welcome", t => t.text = "MENU_MAIN_WELCOME_BACK");
			m.txtName = Make<TextLabel>("Name");
			m.welcomeBackBox = Make<GUIAnimatedSprite>("WelcomeBox", w => { w.packedSpritesSheet = Image("welcome"); w.rect = new Rect(0, 600, 400, 100); });
			m.buttonProfileTxtBase = B("Slot", 0, 0);
			// The box starts above the screen, so tests wait 60 frames after opening it and then
			// press its buttons with the 600, 100 offset where it rests.
			m.profileBox = Make<ProfileBox>("Profiles", p => {
				p.rect = new Rect(600, -900, 800, 900);
				p.buttonLoad = B("Load", 0, 800);
				p.buttonDelete = B("Delete", 300, 800);
				p.buttonCancel = B("Cancel", 600, 800);
			});
			m.errorPopup = Make<ErrorPopup>("Error", p => { p.rect = p.textRect = new Rect(0, 0, 600, 400); p.buttonOk = B("OK", 0, 300); });
			m.choicePopup = Make<ChoicePopup>("Choice", p => {
				p.rect = p.textRect = new Rect(0, 0, 600, 400);
				p.buttonYes = B("Yes", 0, 300);
				p.buttonNo = B("No", 300, 300);
			});
		});
		Step();
	}

	[Fact]
	public void LoaderReadsTranslationsOverFramesAndStaysSingle()
	{
		// Translations are static, so they are cleared here; otherwise a loader from an earlier
		// test would already have filled them.
		Localization.translations.Clear();
		LocalizationLoader loader = Make<LocalizationLoader>("Loc", l => l.asset = English());
		LocalizationLoader second = Make<LocalizationLoader>("Loc2", l => l.asset = English());
		Step();
		// The second loader has been destroyed, so only one loader survives.
		Assert.False(second);
		// One frame is not enough, which shows that the asset is read over several frames.
		Assert.False(loader.isDone);
		Assert.True(StepUntil(() => loader.isDone, 20));
		Assert.Equal("Continue", Localization.GetTranslation("MENU_MAIN_CONTINUE"));
		Assert.Equal("All save slots are full.\nDelete a player to start a new game.", Localization.GetTranslation("MENU_MAIN_SAVE_FULL"));
		// A missing key gives back the key behind a fixed failure prefix rather than throwing.
		Assert.Equal("TRANSLATION FAIL: NO_KEY", Localization.GetTranslation("NO_KEY"));
	}

	[Fact]
	public void NewGameGoesToNameEntryUnlessSavesAreFull()
	{
		// Filling slots 1 to 8 leaves no free save slot.
		for (int i = 1; i <= 8; i++)
			Player(i, "P" + i);
		PlayerPrefs.SetInt("Player1_SeenTutorial", 1);
		PlayerPrefsManager.LoadFromPlayerPrefs(1);
		Menu();
		Press(myMenu.buttonNewGame);
		Step(60);
		string full = Localization.GetTranslation("MENU_MAIN_SAVE_FULL");
		Assert.Single(Drawn(full));
		// While the error popup is open, the menu buttons behind it load nothing.
		Press(myMenu.buttonOptions);
		Assert.Equal("", Application.loadedLevelName);
		Press(myMenu.errorPopup.buttonOk, 660, 400);
		Step(60);
		Assert.Empty(Drawn(full));
		// Freeing slot 8 lets New Game go straight to name entry.
		PlayerPrefsManager.DeleteFromPlayerPrefs(8);
		Press(myMenu.buttonNewGame);
		Assert.Equal("EnterName", Application.loadedLevelName);

		// Full, but the tutorial is not seen.
		Player(8, "P8");
		// With every slot full but the tutorial unseen, New Game still goes to name entry and
		// clears skipTutorial.
		PlayerPrefs.DeleteKey("Player1_SeenTutorial");
		PlayerPrefsManager.skipTutorial = true;
		Menu();
		Press(myMenu.buttonNewGame);
		Assert.Equal("EnterName", Application.loadedLevelName);
		Assert.False(PlayerPrefsManager.skipTutorial);
	}

	[Fact]
	public void MenuButtonsLoadTheirScenesAndQuitAsksFirst()
	{
		// No player yet: nothing to continue and nobody to welcome.
		PlayerPrefsManager.LoadFromPlayerPrefs(1);
		Menu();
		// Each of the four labels is drawn exactly once.
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { "New Game", "Options", "Credits", "Quit" }.Select(t => Drawn(t).Count));
		Assert.Empty(Drawn("Continue"));
		Assert.Empty(Drawn("Change"));
		Assert.Empty(Drawn("Welcome back,"));
		Assert.False(Shows("welcome"));
		Press(myMenu.buttonNewGame);
		Assert.Equal("EnterName", Application.loadedLevelName);

		// Environment 2 makes Continue open LevelSelection2; the menu is rebuilt on every pass
		// because each press loads a scene.
		Player(1, "Ann", 2);
		string[] scenes = { "LevelSelection2", "Options", "Credits" };
		for (int i = 0; i < 3; i++) {
			Menu();
			Assert.Single(Drawn("Ann"));
			Assert.Single(Drawn("Welcome back,"));
			Assert.True(Shows("welcome"));
			Press(new[] { myMenu.buttonContinue, myMenu.buttonOptions, myMenu.buttonCredits }[i]);
			Assert.Equal(scenes[i], Application.loadedLevelName);
		}
		Assert.True(BGM.Instance.isPlaying);

		Menu();
		Press(myMenu.buttonQuit);
		Step(60);
		string ask = Localization.GetTranslation("MENU_MAIN_QUIT");
		Assert.Single(Drawn(ask));
		// Choosing No closes the popup without quitting, and a second Quit asks again.
		Press(myMenu.choicePopup.buttonNo, 660, 400);
		Step(60);
		Assert.Empty(Drawn(ask));
		Press(myMenu.buttonQuit);
		Step(60);
		Assert.False(Host.QuitCalled);
		Press(myMenu.choicePopup.buttonYes, 660, 400);
		Assert.True(Host.QuitCalled);
	}

	[Fact]
	public void ProfileBoxListsLoadsAndDeletesPlayers()
	{
		Player(1, "Ann");
		Player(2, "Bob", 2);
		Player(3, "Cy", 3);
		PlayerPrefsManager.LoadFromPlayerPrefs(1);
		Menu();
		ProfileBox box = myMenu.profileBox;
		Press(myMenu.buttonChange);
		Step(60);
		Assert.Single(Drawn("Bob"));
		// Eight slots minus three players leaves five empty entries.
		Assert.Equal(5, Drawn("- Empty -").Count);
		// The second profile button belongs to slot 2, so loading it makes Bob current.
		Press(box.profileButtons[1], 600, 100);
		Press(box.buttonLoad, 600, 100);
		Assert.Equal(2, PlayerPrefsManager.PlayerIndex);
		Assert.Equal("LevelSelection2", Application.loadedLevelName);

		PlayerPrefsManager.LoadFromPlayerPrefs(1);
		Menu();
		box = myMenu.profileBox;
		ChoicePopup choice = myMenu.choicePopup;
		Press(myMenu.buttonChange);
		Step(60);
		Press(box.profileButtons[1], 600, 100);
		Press(box.buttonDelete, 600, 100);
		Step(60);
		Assert.Single(Drawn(Localization.GetTranslation("MENU_MAIN_DELETE")));
		Press(choice.buttonYes, 660, 400);
		Step(60);
		Assert.False(PlayerPrefsManager.PlayerExists(2));
		Assert.Empty(Drawn("Cy"));

		// The current player: the lowest slot left becomes current.
		Press(myMenu.buttonChange);
		Step(60);
		// With no profile picked, Delete removes the current player, slot 1.
		Press(box.buttonDelete, 600, 100);
		Step(60);
		Press(choice.buttonYes, 660, 400);
		Assert.False(PlayerPrefsManager.PlayerExists(1));
		Assert.Equal(3, PlayerPrefsManager.PlayerIndex);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	internal static CreditsScreen Credits()
	{
		Gui();
		Make<LocalizationLoader>("Loc", l => { l.asset = English(); l.splitLines = 0; });
		Make<BGM>("BGM");
		// The frame runs before the credits screen wakes, so the translations exist when it builds
		// its text.
		Step();
		return Make<CreditsScreen>("Credits", c => {
			c.rect = new Rect(0, 0, 1920, 1200);
			c.clipRect = new Rect(0, 0, 1000, 1000);
			c.creditsText = Make<TextLabel>("Text");
			c.backButton = B("MENU_BTN_BACK", 0, 1100);
			c.decor = Make<GUIStaticSprite>("Decor");
		});
	}

	[Fact]
	public void CreditsScrollTheLocalizedGroupsAndGoBack()
	{
		// Reached from the main menu in a new run.
		PlayerPrefsManager.justFinishedLastLevel = false;
		CreditsScreen credits = Credits();
		// The hex tag before Programming becomes its drawn color, and #n lines are drawn white.
		Assert.Contains("#FF7777FF#xProgramming#n\n\n#!#nSam Porter\n#!#nCasey Wren\n", credits.creditsText.text);
		Assert.Contains("Reese Adler (Intern)", credits.creditsText.text);
		Assert.True(StepUntil(() => Drawn("Sam Porter").Count > 0, 300));
		Assert.Equal(new Color(1f, 0x77 / 255f, 0x77 / 255f, 1f), Drawn("Programming")[0].color);
		Assert.Equal(Color.white, Drawn("Sam Porter")[0].color);
		float y = credits.creditsText.rect.y;
		Step(10);
		// The text rises by one unit a frame, so ten frames lower its y by 10.
		Assert.Equal(y - 10, credits.creditsText.rect.y);
		Press(credits.backButton);
		Step();
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void SaveSlotsCountDeleteAndNameTheirScenes()
	{
		// Environment 0 maps to the tutorial and the first level selection, while environment 3 at
		// level 4 maps to Level3-4.
		Player(2, "Bob", 0);
		Player(5, "Eve", 3);
		PlayerPrefs.SetInt("Player5_Level", 4);
		PlayerPrefs.SetFloat("Player5_Completion_2_0", 40f);
		PlayerPrefs.SetFloat("Player5_Completion_2_3", 80f);
		Assert.Equal(2, PlayerPrefsManager.PlayerCount);
		// With no stored value, the effects volume reads as 1.
		Assert.Equal(1f, PlayerPrefsManager.VolumeSfx);
		PlayerPrefsManager.LoadFromPlayerPrefs(2);
		Assert.Equal("Tutorial", PlayerPrefsManager.GetCurrLevelName());
		Assert.Equal("LevelSelection1", PlayerPrefsManager.GetCurrLvlSelectionName());
		PlayerPrefsManager.LoadFromPlayerPrefs(5);
		Assert.Equal(5, PlayerPrefs.GetInt("CurrentPlayer"));
		Assert.Equal("Level3-4", PlayerPrefsManager.GetCurrLevelName());
		Assert.Equal("LevelSelection3", PlayerPrefsManager.GetCurrLvlSelectionName());
		// 30 is (40 + 80) / 4 over the two stored completions of world 2.
		Assert.Equal(30f, PlayerPrefsManager.GetTotalCompletion(2));
		PlayerPrefsManager.DeleteFromPlayerPrefs(5);
		Assert.False(PlayerPrefsManager.PlayerExists(5));
		// Deleting slot 5 removes its completion keys too, and slot 2 is left untouched.
		Assert.Equal(0f, PlayerPrefsManager.GetLevelCompletion(2, 3));
		Assert.Equal(1, PlayerPrefsManager.PlayerCount);
		Assert.Equal("Bob", PlayerPrefsManager.GetPlayerName(2));
	}
}
