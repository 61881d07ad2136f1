/*
 * Covers scenery props and small utilities. Each test builds an object, steps frames or clicks
 * through an orthographic camera, then reads positions, spawned clones and played clips. Prop
 * makes a component at (x, 0) with a Collider and an AudioSource. ClickOn turns a world position
 * into screen pixels for Click, and Count finds spawned objects by name. The last tests check the
 * OBJ mesh converter, platform data paths and the preference set-up on quit.
 */
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PropTests : SceneTest
{
	static void Cam()
	{
		// Main camera placed 10 units back on z, facing the props.
		Make<Camera>("Camera", c => c.tag = "MainCamera").transform.position = new Vector3(0, 0, -10);
	}

	static T Prop<T>(float x, System.Action<T> setup) where T : Component
	{
		// setup runs after the Collider and AudioSource are added, so it can reach them.
		return At(Make<T>(typeof(T).Name, p => { p.gameObject.AddComponent<Collider>(); p.gameObject.AddComponent<AudioSource>(); setup(p); }), x, 0);
	}

	// orthographicSize 5 on a 1200 pixel high screen: 120 pixels a unit.
	static void ClickOn(Component c)
	{
		// Screen centre (960, 600) plus 120 pixels per unit, with y flipped. A prop at x = -6 is
		// clicked at (240, 600).
		Click(960 + c.transform.position.x * 120, 600 - c.transform.position.y * 120);
	}

	static int Count(string name)
	{
		int n = 0;
		// Counts every Transform with exactly this name, used to count clones.
		foreach (Transform t in Object.FindObjectsOfType(typeof(Transform)))
			if (t.name == name)
				n++;
		return n;
	}

	[Fact]
	public void FlyByCrossesWaitsAndStopsAtGameEnd()
	{
		GameObject plane = Host.Prefab("Plane");
		plane.AddComponent<AudioSource>().clip = new AudioClip("engine");
		Make<FlyByObject>("Fly By", f => {
			f.flyingObjectPrefab = plane;
			f.minStartPosition = new Vector3(-10, 1, 0);
			f.maxStartPosition = new Vector3(10, 1, 0);
			f.minSpeed = f.maxSpeed = 0.2f;
			f.flightDirection = FlyByObject.Direction.Right;
			f.defaultImageFacing = FlyByObject.Direction.Left;
			f.startDelay = 0.5f;
			f.minWaitDelay = f.maxWaitDelay = 1;
		});
		Step();
		Transform ship = GameObject.Find("Plane(Clone)").transform;
		// Before its start delay the plane waits off-screen at x = 100.
		Assert.Equal(100, ship.position.x);
		// It appears left of 0 and crosses rightwards, playing the engine clip once. Its image
		// faces left by default, so it is mirrored with a negative x scale.
		Assert.True(StepUntil(() => ship.position.x < 0, 30));
		Assert.Equal(1, Played("engine"));
		Assert.True(ship.localScale.x < 0);
		// It stops at x = 10, the top of the start range, and waits out the wait delay of 1 for
		// over 40 steps before restarting left of 0.
		Assert.True(StepUntil(() => ship.position.x == 10, 110));
		Step(40);
		Assert.Equal(10, ship.position.x);
		Assert.True(StepUntil(() => ship.position.x < 0, 20));
		// After game clear it finishes the current flight at (10, 1, 0) and does not fly again.
		new GameClearMessage();
		Assert.True(StepUntil(() => ship.position.x == 10, 110));
		Step(100);
		Assert.Equal(new Vector3(10, 1, 0), ship.position);
	}

	[Fact]
	public void BirdsFlyAWaveAndComeBack()
	{
		Cam();
		FlyingBird crow = Prefab<FlyingBird>("Crow", b => { b.flySpeed = 20; b.respawnDelay = 1; b.waveDepth = 1; b.waveSpeed = 1; });
		// The spawner is at (0, 2), so with waveDepth and waveSpeed of 1 a bird follows y = 2 +
		// sin(x). maxSpawn allows two birds at most.
		At(Make<BirdSpawner>("Birds", s => { s.birdPrefabs = new[] { crow }; s.spawnDelay = 0.5f; s.maxSpawn = 2; }), 0, 2);
		Step(30);
		FlyingBird bird = (FlyingBird)Object.FindObjectOfType(typeof(FlyingBird));
		Vector3 p = bird.transform.position;
		Assert.True(p.x < -1);
		Assert.Equal(2 + Mathf.Sin(p.x), p.y, 3);
		// The bird comes back to its spawn point, waits there through respawnDelay 1 for at least
		// 40 steps, and then flies left again.
		Assert.True(StepUntil(() => bird.transform.position == new Vector3(0, 2, 0), 50));
		Step(40);
		Assert.Equal(new Vector3(0, 2, 0), bird.transform.position);
		Step(20);
		Assert.True(bird.transform.position.x < 0);
		Step(200);
		// maxSpawn 2 caps the crows at two clones.
		Assert.Equal(2, Count("Crow(Clone)"));
	}

	[Fact]
	public void PropsBurstWhenClicked()
	{
		Cam();
		GameObject smoke = Host.Prefab("Smoke");
		AudioClip pop = new AudioClip("pop");
		pop.length = 1;
		Component[] props =
		{
			Prop<FloatingNote>(-6, n => { n.smokePrefab = smoke; n.sfxPropExplode = pop; }),
			Prop<RunningMan>(-2, m => { m.smokePrefab = smoke; m.sfxPropExplode = pop; }),
			Prop<FlyingBird>(2, b => { b.smokePrefab = smoke; b.sfxPropExplode = pop; }),
			Prop<StormTheCow>(6, c => { c.smokePrefab = smoke; c.flyingCowPrefab = Host.Prefab("Flying Cow"); }),
		};
		foreach (Component prop in props)
			ClickOn(prop);
		// Clicking destroys each prop and leaves one smoke each. The cow has no pop clip, so pop
		// plays three times, and the cow spawns one flying cow.
		Assert.All(props, prop => Assert.True(prop == null));
		Assert.Equal(4, Count("Smoke(Clone)"));
		Assert.Equal(3, Played("pop"));
		// The burst is heard to its end, from an object that outlives the prop.
		Assert.All(Host.Played.FindAll(p => p.clip == "pop"), p => Assert.True(p.source));
		Assert.Equal(1, Count("Flying Cow(Clone)"));
	}

	[Fact]
	public void HouseAfterTheStartAndTreeAnswerClicksThrottled()
	{
		Cam();
		StormTheHouse house = Prop<StormTheHouse>(-3, h => { h.runningManPrefab = Prefab<RunningMan>("Man").gameObject; h.minRepeatTime = 1; h.sfxBuildingPoke = new AudioClip("poke"); });
		AudioClip sing = new AudioClip("sing");
		StormTheTree tree = Prop<StormTheTree>(3, t => { t.musicalNotes = new[] { Host.Prefab("Note") }; t.sfxPropTreeSing = new[] { sing, sing, sing }; });
		// Clicking the house before the game-start message spawns no man.
		Step(50);
		ClickOn(house);
		Assert.Equal(0, Count("Man(Clone)"));
		new GameStartMessage();
		// Each round clicks both props twice, yet only one man and one note appear. The next
		// round, 50 steps on, adds one more of each.
		for (int i = 0; i < 2; i++)
		{
			ClickOn(house);
			ClickOn(house);
			ClickOn(tree);
			ClickOn(tree);
			Assert.Equal(i + 1, Count("Man(Clone)"));
			Assert.Equal(i + 1, Count("Note(Clone)"));
			Step(50);
		}
		// The poke clip plays once per spawned man, and the tree sings at half volume.
		Assert.Equal(2, Played("poke"));
		Assert.Equal(0.5f, Host.Played.Find(s => s.clip == "sing").volume);
	}

	[Fact]
	public void RunnersNotesAndBombersLeaveOnTheirOwn()
	{
		Cam();
		RunningMan right = Make<RunningMan>("Man", m => m.moveSpeed = 10);
		RunningMan left = Make<RunningMan>("Man", m => m.moveSpeed = 10);
		// Flip sends this runner left, while the other goes right at the same speed.
		left.SendMessage("Flip");
		FloatingNote note = Make<FloatingNote>("Note", n => n.minLifeTime = n.maxLifeTime = 1);
		FakeBomber bomber = Make<FakeBomber>("Bomber", b => { b.speed = -20; b.startDelay = 0.5f; b.gameObject.AddComponent<AudioSource>(); });
		Step(25);
		// After 25 steps both runners are past 4 on either side and the note has risen. The bomber
		// is still held at the origin by its 0.5 start delay.
		Assert.True(right.transform.position.x > 4 && left.transform.position.x < -4);
		Assert.True(note.transform.position.y > 0.2f);
		Assert.Equal(Vector3.zero, bomber.transform.position);
		// The note's lifetime of 1 has run out, and the bomber now moves left at speed -20. The
		// runners and the bomber are then all gone within 50 steps.
		Step(30);
		Assert.True(note == null);
		Assert.True(bomber.transform.position.x < -1);
		Assert.True(StepUntil(() => right == null && left == null && bomber == null, 50));
	}

	[Fact]
	public void WalkerTurnsPausesAndWalksBack()
	{
		MoveLeftRight cow = Make<MoveLeftRight>("Cow", w => { w.minDistance = w.maxDistance = 1; w.stayTime = 1; });
		// Walks 1 to the right and turns to face left. It waits there through stayTime 1, then
		// walks back to 0 and faces right.
		Step(60);
		Assert.Equal(1, cow.transform.position.x, 1);
		Assert.True(cow.transform.right.x < 0);
		Step(40);
		Assert.Equal(1, cow.transform.position.x, 1);
		Step(60);
		Assert.Equal(0, cow.transform.position.x, 1);
		Assert.True(cow.transform.right.x > 0);
	}

	[Fact]
	public void PropAnimationsAreSetUpAtStart()
	{
		AnimateProps props = Make<AnimateProps>("Props");
		PlaneSpriteAnimator flag = Make<PlaneSpriteAnimator>("Flag", a => { a.numberOfColumn = a.numberOfFrames = 2; a.gameObject.AddComponent<Renderer>().sharedMaterial = new Material(new Shader()); }, props.transform);
		AnimationClip walk = new AnimationClip();
		Animation legs = Make<AdjustDefaultAnimationSpeed>("Walker", a => {
			a.animationSpeedModifier = 2;
			Animation anim = a.gameObject.AddComponent<Animation>();
			anim.AddClip(new AnimationClip(), "idle");
			anim.AddClip(walk, "walk");
			anim.AddClip(walk, "stroll");
			anim.clip = walk;
		}).animation;
		ParticleAnimator sparks = Make<ParticleAnimatorPrimaryColor>("Sparks", p => {
			p.primaryColor = Color.red;
			p.gameObject.AddComponent<ParticleAnimator>().colorAnimation = new[] { Color.white, Color.white, Color.white, Color.white, new Color(0, 1, 0, 0.5f) };
		}).GetComponent<ParticleAnimator>();
		Step(6);
		// Two frames in two columns: the second frame starts halfway across, at offset (0.5, 0).
		Assert.Equal(new Vector2(0.5f, 0), flag.renderer.material.mainTextureOffset);
		// Only the state named walk, the default clip's name, gets the speed modifier 2. The same
		// clip added as stroll keeps speed 1.
		float[] speeds = { 1, 2, 1 };
		int i = 0;
		foreach (AnimationState state in legs)
			Assert.Equal(speeds[i++], state.speed);
		// The primary colour replaces the red, green and blue of every colour key but keeps its
		// alpha. White becomes red, and (0, 1, 0, 0.5) becomes (1, 0, 0, 0.5).
		Assert.Equal(Color.red, sparks.colorAnimation[0]);
		Assert.Equal(new Color(1, 0, 0, 0.5f), sparks.colorAnimation[4]);
	}

	[Fact]
	public void ObjConverterWritesAMeshAndReadsItBack()
	{
		// A decimal-comma locale: the file still takes decimal points.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		string file = Path.Combine(Path.GetTempPath(), "mesh-" + System.Guid.NewGuid() + ".obj");
		Mesh mesh = new Mesh();
		mesh.vertices = new[] { new Vector3(0, 0, 0), new Vector3(1.5f, 0, 0), new Vector3(1.5f, 0.25f, -2) };
		mesh.triangles = new[] { 0, 1, 2 };
		MeshObjConverter.Mesh2Obj(mesh, file);
		Assert.Contains("v 1.5 0.25 -2", File.ReadAllText(file));
		Mesh back = MeshObjConverter.Obj2Mesh(file);
		File.Delete(file);
		// The culture is restored before the asserts, so a failing assert does not leave the
		// German culture in place.
		CultureInfo.CurrentCulture = culture;
		// The round trip keeps vertices and triangles, and gives one uv and one normal per vertex.
		Assert.Equal(mesh.vertices, back.vertices);
		Assert.Equal(mesh.triangles, back.triangles);
		Assert.Equal(3, back.uv.Length);
		Assert.Equal(mesh.vertices.Length, back.normals.Length);
	}

	[Fact]
	public void ObjQuadFansIntoTwoTrianglesAndAnEmptyMeshLeavesAnEmptyFile()
	{
		string file = Path.Combine(Path.GetTempPath(), "quad-" + System.Guid.NewGuid() + ".obj");
		// One quad face with 1-based indices 1..4 after a blank line. It fans out from its first
		// vertex into 0,1,2 and 0,2,3.
		File.WriteAllText(file, "v 0 0 0\nv 1 0 0\nv 1 1 0\nv 0 1 0\n\nf 1/1/1 2/2/1 3/3/1 4/4/1\n");
		Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, MeshObjConverter.Obj2Mesh(file).triangles);
		// Writing a mesh with no vertices empties the file.
		MeshObjConverter.Mesh2Obj(new Mesh(), file);
		Assert.Equal("", File.ReadAllText(file));
		File.Delete(file);
	}

	[Theory]
	[InlineData(RuntimePlatform.WindowsPlayer, "C:/Games/Game_Data", "Game_Data\\GameData", "\"My Games\"")]
	[InlineData(RuntimePlatform.WindowsEditor, "C:/Project/Assets", "Assets/GameData", "My\\ Games")]
	[InlineData(RuntimePlatform.OSXPlayer, "/Apps/Game.app/Contents", "Game.app/Contents/GameData", "My\\ Games")]
	public void DataPathsFollowThePlatform(RuntimePlatform platform, string dataPath, string expected, string sanitized)
	{
		Application.platform = platform;
		Application.dataPath = dataPath;
		// The Windows player appends GameData to the last folder of dataPath with a backslash. The
		// editor gives Assets/GameData, and the Mac player keeps the last two folders.
		// SanitizePath quotes the path on the Windows player and escapes the space elsewhere.
		Assert.Equal(expected, Global.dataPath);
		Assert.Equal(sanitized, PathHelper.SanitizePath("My Games"));
	}

	[Fact]
	public void QuitHandlerInitialisesThePreferencesAndRemovesItself()
	{
		// Clears the private static flag so PlayerPrefsManager initialises again from the stored
		// CurrentPlayer of 3.
		typeof(PlayerPrefsManager).GetField("myInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		PlayerPrefs.SetInt("CurrentPlayer", 3);
		QuitHandler quit = Make<QuitHandler>("Quit");
		// PlayerIndex is already 3 before any step. After one step the handler has destroyed
		// itself.
		Assert.Equal(3, PlayerPrefsManager.PlayerIndex);
		Step();
		Assert.True(quit == null);
	}
}
