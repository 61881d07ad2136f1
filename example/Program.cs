/*
 * Builds one playable level from code and drives it frame by frame. Each Message subclass gets a
 * listener that prints its name, the game time, and the saved player it needs. The code makes the
 * camera, GUI, managers, monster, portal and a farmhouse that holds a cat. It damages the
 * farmhouse until it is gone, then walks the monster to the friend and on to the portal. Finally
 * it waits for the scoring page to draw a grade, returning 0 with the grade and comment, or 1 if
 * none appears.
 */
using System.Collections.Generic;
using UnityEngine;

// One level, built as its scene would be and played as a player would: the monster stomps a
// building until it converts, then walks to its portal with the friend that was inside following.
public static class Program
{
	/// <summary>
	/// Seconds per simulated frame, so one second of play takes about 50 calls to Host.Step.
	/// </summary>
	const float FRAME = 0.02f;

	public static int Main()
	{
		// Every type in Message's assembly that derives from Message gets a listener.
		foreach (System.Type type in typeof(Message).Assembly.GetTypes())
			if (type.IsSubclassOf(typeof(Message)))
				Messenger.Listen(type, m => System.Console.WriteLine("[" + Time.time.ToString("0.00") + "] " + m.GetType().Name));

		// A saved player in the first level of the first environment.
		PlayerPrefs.SetString("Player1_Name", "Player");
		PlayerPrefs.SetInt("Player1_Env", 1);
		PlayerPrefs.SetInt("Player1_Level", 1);
		PlayerPrefsManager.Init();

		// The texts must finish loading before the level is built, so Host is stepped until the
		// loader reports isDone.
		LocalizationLoader loader = Make<LocalizationLoader>("Localization", l => l.asset = (TextAsset)Resources.Load("english", typeof(TextAsset)));
		while (!loader.isDone)
			Host.Step(FRAME);

		BuildLevel();
		Monster monster = GameObject.FindWithTag("Monster").GetComponent<Monster>();
		Building building = (Building)Object.FindObjectOfType(typeof(Building));
		// One second of frames lets the newly woken objects run their Start and first updates.
		Step(1);

		System.Console.WriteLine("The monster stomps the building.");
		// A destroyed Unity object tests false, so the loop ends only once the building has
		// removed itself.
		while (building) {
			// Damage stops at 0 hit points. The loop then only waits out timeBeforeExplode, so
			// with 3 hit points it takes three hits, one every half second.
			if (building.hitPoints > 0)
				building.SendMessage("ApplyDamage", 1);
			Step(0.5f);
		}

		System.Console.WriteLine("The monster walks to the friend, then to its portal.");
		Friend friend = (Friend)Object.FindObjectOfType(typeof(Friend));
		// The stop is 2 units to the right of the friend, not on it.
		Walk(monster, friend.transform.position + Vector3.right * 2);
		Walk(monster, GameObject.FindWithTag("Portal").transform.position);

		ScoringPage page = (ScoringPage)Object.FindObjectOfType(typeof(ScoringPage));
		Drawing grade = new Drawing();
		// The wait lasts at most 30 simulated seconds and ends at the first drawn texture whose
		// name has the grade prefix.
		for (float t = 0; t < 30 && grade.texture == null; t += FRAME) {
			Host.Step(FRAME);
			grade = Host.Drawn.Find(d => d.texture != null && d.texture.StartsWith("menu_scoring_grade_"));
		}
		if (grade.texture == null) {
			System.Console.WriteLine("The level did not clear.");
			return 1;
		}
		// The prefix is cut off and the rest is upper-cased, so a texture named
		// menu_scoring_grade_b prints as B.
		System.Console.WriteLine("Grade: " + grade.texture.Substring("menu_scoring_grade_".Length).ToUpper());
		System.Console.WriteLine("Comment: " + page.commentText.text);
		return 0;
	}

	/// <summary>
	/// Steps frame by frame until the requested seconds are covered, rounding up to whole frames.
	/// </summary>
	static void Step(float seconds)
	{
		for (float t = 0; t < seconds; t += FRAME)
			Host.Step(FRAME);
	}

	static void Walk(Monster monster, Vector3 to)
	{
		// The monster moves 2 × FRAME = 0.04 units per frame, or 2 units per simulated second, and
		// stops within 0.1 of the target. Step(2) then lets the game react.
		while ((to - monster.transform.position).magnitude > 0.1f) {
			monster.transform.position = Vector3.MoveTowards(monster.transform.position, to, 2 * FRAME);
			Host.Step(FRAME);
		}
		Step(2);
	}

	/// <summary>
	/// Every object wakes as soon as Make activates it. Anything an Awake reads must therefore be
	/// set in that object's setup or be created earlier.
	/// </summary>
	static void BuildLevel()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 3, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<ScreenFader>().black1x1 = Image("black1x1");

		Make<GUIManager>("GUI");
		Make<BGM>("BGM");
		Make<MainGame>("Main Game");

		PauseScreenButton[] buttons = new PauseScreenButton[4];
		for (int i = 0; i < buttons.Length; i++) {
			// The setup runs inside Make before the loop moves on, so each button reads its own i.
			// For example, button 2 gets a rect at y 300 + 2 × 150 = 600.
			buttons[i] = Make<PauseScreenButton>("Pause Button " + i, b => {
				b.gameObject.AddComponent<AudioSource>();
				b.buttonImage = Image("pause_button");
				b.buttonRect = new Rect(800, 300 + i * 150, 320, 120);
				b.labelRect = new Rect(820, 320 + i * 150, 280, 80);
			});
			// Disabled after waking, so Unity calls none of the buttons' Update or OnGUI
			// themselves.
			buttons[i].enabled = false;
		}
		Make<PauseScreen>("Pause Screen", p => {
			p.rect = new Rect(0, 0, 1920, 1200);
			p.overlayTexture = Image("pause_overlay");
			p.monsterImage = Image("pause_monster");
			p.buttonResume = buttons[0];
			p.buttonRestart = buttons[1];
			p.buttonHowToPlay = buttons[2];
			p.buttonQuit = buttons[3];
		});
		Make<QuickIconTray>("Quick Icons", q => {
			q.rect = new Rect(1700, 20, 200, 100);
			q.iconPause = Make<QuickIcon>("Pause Icon", i => i.rect = new Rect(0, 0, 90, 90));
			q.iconSound = Make<QuickIcon>("Sound Icon", i => i.rect = new Rect(100, 0, 90, 90));
		});
		Make<FriendsSavedCounter>("Friends Saved", c => {
			c.friendTrappedImage = Image("friend_trapped", 80);
			c.friendSavedImage = Image("friend_saved", 80);
			c.friendExtraImage = Image("friend_extra", 60);
			c.circleGlowEffectsPrefab = Sprite("glow", true);
			c.deathIconPrefab = Sprite("death_icon", true);
		});
		Make<ScoringPage>("Scoring Page", s => {
			s.gameObject.AddComponent<AudioSource>();
			s.gameObject.AddComponent<GUIStuffMover>();
			// At y 1200 the page starts just below the 1200-tall default screen, off view, and
			// GUIStuffMover can slide it up.
			s.rect = new Rect(0, 1200, 1920, 1200);
			s.saveFriendBox = Image("save_friend_box");
			s.textBox = Image("text_box");
			s.gradeStampRect = new Rect(1300, 200, 300, 300);
			s.winStamp = Sprite("win_stamp", false);
			s.loseStamp = Sprite("lose_stamp", false);
			s.savedIconPrefab = Sprite("saved_icon", true);
			s.ripIconPrefab = Sprite("rip_icon", true);
			s.missIconPrefab = Sprite("miss_icon", true);
			s.commentText = Make<TextLabel>("Comment", l => l.rect = new Rect(500, 800, 900, 100));
			s.friendText = Make<TextLabel>("Friends Saved Text", l => l.rect = new Rect(500, 400, 900, 100));
			s.buttonReplay = Make<ImageButton>("Replay", b => b.rect = new Rect(500, 1000, 200, 100));
			s.buttonNext = Make<ImageButton>("Next", b => b.rect = new Rect(1200, 1000, 200, 100));
			s.buttonReturn = Make<ImageButton>("Return", b => b.rect = new Rect(500, 1000, 200, 100));
			s.buttonRetry = Make<ImageButton>("Retry", b => b.rect = new Rect(1200, 1000, 200, 100));
		});

		GameObject ground = new GameObject("Ground");
		// The box is 1 unit high and centred at y -0.5, so its top lies at y 0, where the monster
		// and buildings stand.
		ground.AddComponent<Collider>().size = new Vector3(100, 1, 100);
		ground.transform.position = new Vector3(0, -0.5f, 0);

		Make<Monster>("Monster", m => { m.tag = "Monster"; m.hitPoints = 100; m.transform.position = new Vector3(-6, 0, 0); });
		Make<Portal>("Portal", p => {
			p.tag = "Portal";
			p.transform.position = new Vector3(-12, 0, 0);
			Collider trigger = p.gameObject.AddComponent<Collider>();
			trigger.isTrigger = true;
			// The trigger is centred 1 unit up and 3×2×3 in size, so it spans y 0 to 2 and x -13.5
			// to -10.5 around the portal at x -12. Walk ends at its centre line.
			trigger.center = new Vector3(0, 1, 0);
			trigger.size = new Vector3(3, 2, 3);
			p.gameObject.AddComponent<AudioSource>().clip = new AudioClip("portal");
		});

		// This friend only serves as the pool's prefab. FriendManager.Init instantiates
		// numberOfFriends[0] = 1 copy of it.
		Friend friend = Host.Prefab("Cat").AddComponent<Friend>();
		friend.tag = "Friend";
		friend.type = Friend.Type.Cat;
		friend.hitPoints = 10;
		friend.sightRange = 4;
		friend.wayPointPrefab = Host.Prefab("Waypoint").transform;
		CharacterController body = friend.gameObject.AddComponent<CharacterController>();
		body.center = new Vector3(0, 0.5f, 0);
		body.size = new Vector3(0.5f, 1, 0.5f);
		friend.gameObject.AddComponent<Platformer3DController>();
		friend.gameObject.AddComponent<PathFinding>();
		friend.gameObject.AddComponent<AudioSource>();
		// The arrays are set while the manager is still inactive. Its Awake runs Init, which loops
		// over friendPrefabs and numberOfFriends and needs them present.
		Make<FriendManager>("Friend Manager", f => {
			f.gameObject.AddComponent<AudioSource>();
			f.friendPrefabs = new Friend[] { friend };
			f.numberOfFriends = new int[] { 1 };
		});
		Make<EnemyManager>("Enemy Manager");
		Make<TokenManager>("Token Manager");

		Make<Building>("Farmhouse", b => {
			b.transform.position = new Vector3(4, 0, 0);
			// Three hit points match the three ApplyDamage calls that the stomping loop sends.
			b.hitPoints = 3;
			b.timeBeforeExplode = 0.5f;
			b.droppable = Building.Droppable.Friend;
			b.smokePrefab = Host.Prefab("Smoke");
			b.explosionPrefab = Host.Prefab("Explosion");
			b.gameObject.AddComponent<AudioSource>();
			b.gameObject.AddComponent<BuildingSquashedAnimator>().scaleModifier = new Vector3(0.2f, 0.2f, 0);
			GameObject walls = new GameObject("Walls");
			walls.transform.parent = b.transform;
			walls.transform.localPosition = new Vector3(0, 1.5f, 2);
			walls.AddComponent<Collider>().size = new Vector3(3, 3, 1);
			walls.AddComponent<Renderer>();
			// The spawn point's Cat type matches the pooled friend's type. Its local position is
			// set after Make returns, relative to the farmhouse it is parented to.
			Make<FriendSpawnPoint>("Friend Spawn Point", s => s.friendType = Friend.Type.Cat, b.transform).transform.localPosition = new Vector3(0, 0.5f, 0);
		});
	}

	// A live object with a component whose fields are set before it wakes, as a scene's are.
	static T Make<T>(string name, System.Action<T> setup = null, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		// Inactive while the component is added and set up, so Awake first runs at activation with
		// every field already filled.
		go.active = false;
		if (parent != null)
			go.transform.parent = parent;
		T component = go.AddComponent<T>();
		if (setup != null)
			setup(component);
		go.active = true;
		return component;
	}

	static GUIAnimatedSprite Sprite(string name, bool prefab)
	{
		GameObject go = prefab ? Host.Prefab(name) : new GameObject(name);
		// A prefab stays active throughout. A new object is held inactive until its sheet and rect
		// are set.
		go.active = prefab;
		GUIAnimatedSprite sprite = go.AddComponent<GUIAnimatedSprite>();
		sprite.packedSpritesSheet = Image(name);
		sprite.rect = new Rect(600, 500, 64, 64);
		go.active = true;
		return sprite;
	}

	static Texture2D Image(string name, int size = 64)
	{
		// A blank square texture, 64 by 64 unless a size is given, named so the drawn output can
		// be told apart.
		Texture2D texture = new Texture2D(size, size);
		texture.name = name;
		return texture;
	}
}
