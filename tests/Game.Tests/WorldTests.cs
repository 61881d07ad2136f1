/*
 * Tests of the game world: enemy spawn points and their pool, aerial droppers, wrecks, buildings
 * that are squashed, hop and convert, trigger forwarding, booster energy and booster effects, and
 * path finding. Each test builds its scene from the small static factories below, which wrap Make,
 * Prefab and At. It then advances with Step or StepUntil and checks positions, live object counts,
 * messages gathered by Heard and clips counted by Played. Order matters in the factories:
 * TheMonster lays the ground first, and Pool and Cats make their prefab before the manager that is
 * given it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WorldTests : SceneTest
{
	/// <summary>
	/// Records, in order, the colliders a child's trigger reports entering and leaving, so a test
	/// can see what is passed up to the parent.
	/// </summary>
	public class Ears : MonoBehaviour
	{
		public List<Collider> entered = new List<Collider>(), left = new List<Collider>();
		void OnChildTriggerEnter(Collider c) { entered.Add(c); }
		void OnChildTriggerExit(Collider c) { left.Add(c); }
	}

	/// <summary>
	/// The name and the tag are the same string; size is the full extent, so the ground box of
	/// height 1 at y -0.5 has its top at y 0.
	/// </summary>
	static Collider Box(string tag, Vector3 at, Vector3 size)
	{
		Collider c = Make<Collider>(tag, b => { b.size = size; b.tag = tag; });
		c.transform.position = at;
		return c;
	}

	static void Ground()
	{
		Box("Stage", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100));
	}

	static Transform Node(string name, Transform parent = null)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		return t;
	}

	/// <summary>
	/// Compares by distance rather than per axis, and puts the actual vector in the failure
	/// message.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float within = 0.01f)
	{
		Assert.True(Vector3.Distance(expected, actual) < within, actual.ToString());
	}

	static int Live<T>()
	{
		return Object.FindObjectsOfType(typeof(T)).Length;
	}

	static Enemy Farmer()
	{
		return Prefab<Enemy>("Farmer", e => e.dropsToken = false);
	}

	static void Pool(int count)
	{
		Enemy farmer = Farmer();
		// enemyPrefabs and numberOfEnemies are parallel arrays, one count per prefab, so this is a
		// pool of count farmers.
		Make<EnemyManager>("Enemies", m => { m.enemyPrefabs = new[] { farmer }; m.numberOfEnemies = new[] { count }; });
	}

	static EnemySpawnPoint Point(int group, Transform parent = null)
	{
		// maxGroupCount sets the wave size; given a parent, the point is made under it, as under
		// the barracks in the conversion test.
		return Make<EnemySpawnPoint>("Spawn", p => { p.spawnInterval = 0.5f; p.waveInterval = 1; p.maxGroupCount = group; }, parent);
	}

	static Monster TheMonster()
	{
		Ground();
		// The 100 hit points and 10 damage are the baselines the booster and shield tests compare
		// against.
		return At(Make<Monster>("Monster", m => { m.tag = "Monster"; m.hitPoints = 100; m.attackDamage = 10; m.gameObject.AddComponent<Platformer3DController>(); }), 0, 1);
	}

	// A level's friends: the monster, the portal and a pool of cats.
	static void Cats(int count)
	{
		TheMonster();
		Make<Portal>("Portal", p => p.tag = "Portal");
		Friend cat = Prefab<Friend>("Cat", f => { f.type = Friend.Type.Cat; f.hitPoints = 10; f.tag = "Friend"; f.wayPointPrefab = Host.Prefab("Waypoint").transform; });
		cat.gameObject.AddComponent<Platformer3DController>();
		cat.gameObject.AddComponent<PathFinding>();
		// numberOfFriends is the cat pool size, parallel to friendPrefabs; the heal test spawns
		// two cats from a pool of two.
		Make<FriendManager>("Friends", m => { m.friendPrefabs = new[] { cat }; m.numberOfFriends = new[] { count }; });
	}

	static Building House(int hitPoints, Building.Droppable droppable)
	{
		// A building at (20,1) with two hit points per test, a 2 by 2 collider, 0.5 s before
		// exploding and 2 to 3 tokens to spawn.
		return At(Make<Building>("House", h => {
			h.hitPoints = hitPoints;
			h.droppable = droppable;
			h.timeBeforeExplode = 0.5f;
			h.minTokenToSpawn = 2;
			h.maxTokenToSpawn = 3;
			h.smokePrefab = Host.Prefab("Smoke");
			h.explosionPrefab = Host.Prefab("Explosion");
			h.sfxConvertStompFinal = new AudioClip("final");
			h.hpBar = Make<HPBar>("Bar");
			h.gameObject.AddComponent<AudioSource>();
			h.gameObject.AddComponent<Renderer>();
			h.gameObject.AddComponent<Collider>().size = new Vector3(2, 2, 1);
			h.gameObject.AddComponent<BuildingSquashedAnimator>().scaleModifier = new Vector3(0.3f, 0.3f, 0);
		}), 20, 1);
	}

	[Fact]
	public void SpawnPointSendsWavesUntilGameOver()
	{
		Pool(4);
		// Four in the pool and waves of two, so after 150 steps one wave has spawned at the
		// point's (3,1,0) and no second wave comes while those two live.
		EnemySpawnPoint point = At(Point(2), 3, 1);
		List<EnemySpawnedMessage> spawned = Heard<EnemySpawnedMessage>();
		Step(150);
		Assert.Equal(2, spawned.Count);
		Near(new Vector3(3, 1, 0), spawned[1].enemy.transform.position);
		// Killing and resetting the whole wave lets exactly one more spawn follow; after the game
		// over message the count stays at 3.
		foreach (Enemy enemy in point.GetComponentsInChildren<Enemy>())
		{
			enemy.Kill();
			enemy.Reset();
		}
		Assert.True(StepUntil(() => spawned.Count == 3));
		new GameOverMessage();
		Step(150);
		Assert.Equal(3, spawned.Count);
	}

	[Fact]
	public void NextWaveWaitsForTheLastOfItsOwnEnemies()
	{
		Pool(3);
		// The stranger is taken from the pool and woken by hand, outside any spawn point, so its
		// death must not end the point's wave.
		Enemy stranger = EnemyManager.Instance.GetEnemyOfType(Enemy.Type.Anything);
		stranger.Wake(Vector3.zero);
		EnemySpawnPoint point = Point(2);
		List<EnemySpawnedMessage> spawned = Heard<EnemySpawnedMessage>();
		Step(150);
		Enemy[] wave = point.GetComponentsInChildren<Enemy>();
		wave[0].Kill();
		wave[0].Reset();
		stranger.Kill();
		Step(150);
		// wave[1] is still alive, so killing wave[0] and the stranger brings no new wave.
		Assert.Equal(2, spawned.Count);
		// The pool has one enemy left for the next wave.
		wave[1].Kill();
		Step(150);
		// wave[0] was reset, which frees the one pooled enemy; the stranger and wave[1] were only
		// killed.
		Assert.Equal(3, spawned.Count);
	}

	[Fact]
	public void AerialEnemyDropsWhileOverTheField()
	{
		Enemy farmer = Farmer();
		AerialEnemy plane = At(Make<AerialEnemy>("Plane", a => { a.droppedEnemy = farmer; a.maxDropped = 2; a.dropInterval = 0.5f; a.dropOffset = Vector3.down; }), -8, 5);
		Step(50);
		// At x -8 the plane is off the field, so nothing drops.
		Assert.Equal(0, Live<Enemy>());
		At(plane, 1, 5);
		Step(30);
		Enemy first = (Enemy)Object.FindObjectOfType(typeof(Enemy));
		// The drop appears at the plane's position plus dropOffset: (1,5,0) + (0,-1,0) = (1,4,0).
		Near(new Vector3(1, 4, 0), first.transform.position);
		Assert.True(first.IsFacingRight());
		Step(50);
		// maxDropped caps the drops at 2 however long the plane stays over the field.
		Assert.Equal(2, Live<Enemy>());
		first.Reset();
		At(plane, 8, 5);
		Step(50);
		// After one farmer is reset the plane is under its cap again, but at x 8 it drops nothing,
		// so one stays live.
		Assert.Equal(1, Live<Enemy>());
		At(plane, 1, 5);
		new GameClearMessage();
		Step(50);
		// Back over the field but after the game clear message, it still drops none.
		Assert.Equal(1, Live<Enemy>());
	}

	[Fact]
	public void WreckSplashesOnTheStageOrGoesAfterItsDelay()
	{
		Ground();
		// The ground spans x -50 to 50, so the wreck made at x 80 falls onto this Enemy box
		// instead of the Stage.
		Box("Enemy", new Vector3(80, -0.5f, 0), Vector3.one);
		List<EnemySplashedMessage> splashed = Heard<EnemySplashedMessage>();
		DestroyWreck[] wrecks = new DestroyWreck[2];
		for (int i = 0; i < 2; i++)
			wrecks[i] = At(Make<DestroyWreck>("Wreck", w => { w.destroyDelay = 2; w.gameObject.AddComponent<Rigidbody>(); w.gameObject.AddComponent<Collider>().isTrigger = true; }), 80 * i, 2);
		// The wreck that lands on the Stage goes within 60 steps, sooner than its destroyDelay of
		// 2.
		Assert.True(StepUntil(() => wrecks[0] == null, 60));
		Assert.Equal(wrecks[0].gameObject, splashed[0].source);
		Step(30);
		Assert.True(wrecks[1]);
		Assert.True(StepUntil(() => wrecks[1] == null, 60));
		// The second wreck goes only after its delay, and its landing sends no splash.
		Assert.Single(splashed);
	}

	[Fact]
	public void BuildingIsSquashedThenConvertedIntoTokens()
	{
		Make<TokenManager>("Tokens", t => { t.tokenPrefab = Prefab<Token>("Token"); t.numberOfTokens = 5; });
		Building house = House(2, Building.Droppable.Token);
		List<BuildingConvertedMessage> converted = Heard<BuildingConvertedMessage>();
		List<TokenDroppedMessage> dropped = Heard<TokenDroppedMessage>();
		house.SendMessage("ApplyDamage", 1);
		Step(10);
		// The first of two hit points halves the bar, starts the squash and spawns smoke.
		Assert.Equal(0.5f, house.hpBar.value);
		Assert.True(house.transform.localScale.y < 1);
		Assert.True(GameObject.Find("Smoke(Clone)"));
		house.SendMessage("ApplyDamage", 1);
		// The last hit plays the final stomp clip at once, before any step.
		Assert.Equal(1, Played("final"));
		Step(5);
		// A stomp while it waits to explode converts it no second time.
		house.SendMessage("ApplyDamage", 1);
		Step(15);
		// 20 steps since the last hit are still within timeBeforeExplode, so nothing is converted
		// yet.
		Assert.Empty(converted);
		Assert.True(StepUntil(() => house == null, 50));
		Assert.Same(house, Assert.Single(converted).obj);
		// Two tokens, the minimum, are taken from the pool of five.
		Assert.Equal(2, dropped.Count);
		Assert.Equal(2, Live<Token>());
		Assert.True(GameObject.Find("Explosion(Clone)"));
	}

	[Fact]
	public void SquashReturnsToTheRestScaleWhenHitMidSquash()
	{
		Building house = House(5, Building.Droppable.None);
		house.ApplyDamage(1);
		Step(10);
		// The second hit lands 10 steps into the first squash; the scale must settle at exactly
		// one, not at the mid-squash scale.
		house.ApplyDamage(1);
		Assert.True(StepUntil(() => !house.GetComponent<BuildingSquashedAnimator>().isAnimating));
		Assert.Equal(Vector3.one, house.transform.localScale);
	}

	[Fact]
	public void ConvertedBuildingReleasesItsTrappedEnemiesOrFriend()
	{
		Pool(3);
		Cats(1);
		Transform enemies = Node("Enemies", Node("Entities"));
		Building barracks = House(1, Building.Droppable.Enemy);
		// The point under the barracks is disabled, so it sends no waves of its own before the
		// conversion.
		Point(2, barracks.transform).enabled = false;
		Building barn = House(1, Building.Droppable.Friend);
		At(Make<FriendSpawnPoint>("Cage", p => p.friendType = Friend.Type.Cat, barn.transform), 20, 1);
		List<TokenDroppedMessage> dropped = Heard<TokenDroppedMessage>();
		List<FriendSpawnedMessage> freed = Heard<FriendSpawnedMessage>();
		barracks.ApplyDamage(1);
		barn.ApplyDamage(1);
		Step(30);
		Assert.Equal(2, enemies.GetComponentsInChildren<Enemy>().Length);
		Assert.Equal(Friend.State.Idle, freed[0].friend.state);
		Near(barn.transform.position, freed[0].friend.transform.position, 1);
		// Buildings that drop enemies or a friend drop no tokens.
		Assert.Empty(dropped);
	}

	[Fact]
	public void BuildingHopsUpAndLandsOnTheGround()
	{
		Ground();
		AudioClip hop = new AudioClip("hop");
		// Its collider runs from its pivot, at its base, upwards.
		BuildingFlyAnimator barn = Make<BuildingFlyAnimator>("Barn", b => {
			b.distance = 2.5f; b.duration = 0.5f; b.sfxBuildingFly = new[] { hop, hop, hop, hop, hop }; b.sfxBuildingLand = new AudioClip("land");
			b.gameObject.AddComponent<AudioSource>();
			b.gameObject.AddComponent<Collider>().center = new Vector3(0, 0.5f, 0);
		});
		barn.SendMessage("FooUp");
		Assert.True(StepUntil(() => !barn.isAnimating));
		// The hop rises by exactly distance; the landing returns to y 0, the ground's top, and
		// five fly clips still play only one hop.
		Assert.Equal(2.5f, barn.transform.position.y);
		barn.SendMessage("FooDown");
		Assert.True(StepUntil(() => !barn.isAnimating));
		Assert.Equal(0, barn.transform.position.y);
		Assert.Equal(1, Played("hop"));
		Assert.Equal(1, Played("land"));
	}

	[Fact]
	public void CollisionHandlerPassesCharacterTriggersUp()
	{
		Ears enemy = Make<Ears>("Enemy");
		Make<BuildingCollisionHandler>("Sensor", h => { Collider c = h.gameObject.AddComponent<Collider>(); c.isTrigger = true; c.size = new Vector3(3, 1, 1); }, enemy.transform);
		// The rock lies inside the 3 unit wide sensor from the start; it is no character, so it
		// must not be reported.
		At(Make<Collider>("Rock"), -1.2f, 0);
		CharacterController walker = At(Make<CharacterController>("Walker"), 3, 0);
		Step();
		// From x 3 to 0.5 the walker enters the sensor, which spans x -1.5 to 1.5, and from 0.5
		// back to 3 it leaves.
		walker.Move(new Vector3(-2.5f, 0, 0));
		Step();
		walker.Move(new Vector3(2.5f, 0, 0));
		Step();
		Assert.Equal(new Collider[] { walker }, enemy.entered);
		Assert.Equal(new Collider[] { walker }, enemy.left);
	}

	[Fact]
	public void EnergyFillsKeepsTheExcessAndResets()
	{
		BoosterEnergy red = Make<BoosterEnergy>("Red", e => { e.blockType = Block.Type.Red; e.maxEnergy = 100; e.energyPerBlock = 10; });
		List<BoosterEnergyUpdateMessage> updates = Heard<BoosterEnergyUpdateMessage>();
		List<BoosterEnergyMaxMessage> full = Heard<BoosterEnergyMaxMessage>();
		red.Add(8);
		// 8 blocks times 10 energy is 80 of 100, reported as 0.8.
		Assert.Equal(0.8f, updates[0].normalizedValue);
		Assert.Empty(full);
		red.Add(3);
		red.Add(5);
		// 3 more blocks reach 110 and cap at 100 with one full message; the 5 added while full
		// send no update.
		Assert.Equal(100, red.energy);
		Assert.Equal(2, updates.Count);
		Assert.Equal(Block.Type.Red, full[0].blockType);
		red.ResetWithExcess();
		// Only the 10 over the cap from the earlier adds is kept; the 50 added while full is lost.
		Assert.Equal(10, red.energy);
		Assert.Equal(0.1f, updates[2].normalizedValue);
		red.ResetToZero();
		Assert.Equal(0, updates[3].normalizedValue);
		red.Add(25);
		red.ResetWithExcess();
		Assert.Equal(100, red.energy);
		// 25 blocks give 250, capped with a full message; the 150 excess is at least the maximum,
		// so the reset fills it again, the third full message.
		Assert.Equal(3, full.Count);
	}

	[Fact]
	public void AttackAndSpeedBoostersLastTheirDurationStacked()
	{
		BoosterAttackupMonster.ResetCounter();
		BoosterSpeedupMonster.ResetCounter();
		Make<BGM>("BGM");
		Monster monster = TheMonster();
		Platformer3DController legs = monster.GetComponent<Platformer3DController>();
		for (int i = 0; i < 2; i++)
		{
			Make<BoosterAttackupMonster>("Attack", b => { b.attackMultiplier = 2; b.duration = 1; b.gameObject.AddComponent<AudioSource>(); });
			Make<BoosterSpeedupMonster>("Speed", b => { b.speedMultiplier = 2; b.duration = 1; b.gameObject.AddComponent<AudioSource>(); });
			Step(25);
			// Each booster lasts 1 s, which is 50 steps by the shield test's timing; a second
			// booster while one runs keeps double, not quadruple.
			Assert.Equal(20, monster.attackDamage);
			Assert.Equal(6, legs.movement.speed);
		}
		Step(10);
		Assert.Equal(20, monster.attackDamage);
		// At step 60 the first booster has run out but the second, made at step 25, lasts until
		// step 75.
		Assert.Equal(6, legs.movement.speed);
		Step(25);
		Assert.Equal(10, monster.attackDamage);
		Assert.Equal(3, legs.movement.speed);
		// At step 85 both have ended, stats are back to 10 and 3, and no BoosterEffect remains.
		Assert.Equal(0, Live<BoosterEffect>());
	}

	[Fact]
	public void ShieldGuardsTheMonsterAndBlinksBeforeItGoes()
	{
		BoosterShieldMonster.ResetCounter();
		Monster monster = TheMonster();
		GameObject shield = Host.Prefab("Shield");
		shield.AddComponent<Renderer>().sharedMaterial = new Material(new Shader());
		shield.AddComponent<Blink>();
		Renderer bubble = null;
		bool blinked = false;
		for (int i = 0; i < 75; i++)
		{
			if (i % 25 == 0 && i < 50)
				Make<BoosterShieldMonster>("Shield Booster", b => { b.shieldPrefab = shield; b.duration = 1; b.gameObject.AddComponent<AudioSource>(); });
			Step();
			bubble = bubble ?? monster.transform.Find("Shield(Clone)").renderer;
			// The first copy ends at 1 s, the second blinks from 1.2 s.
			Assert.True(i >= 60 || bubble.enabled);
			blinked |= !bubble.enabled;
			// A hit every step while either shield is up leaves the hit points untouched.
			monster.ApplyDamage(10);
			Assert.Equal(100, monster.hitPoints);
		}
		Assert.True(blinked);
		Step(5);
		Assert.True(bubble == null);
		monster.ApplyDamage(10);
		// Five steps past the second shield's end the bubble is gone and damage lands again.
		Assert.Equal(90, monster.hitPoints);
	}

	[Fact]
	public void HealBoosterHealsTheFriends()
	{
		Cats(2);
		FriendSpawnPoint point = At(Make<FriendSpawnPoint>("Spawn", p => p.friendType = Friend.Type.Anything), 3, 1);
		Friend hurt = point.Spawn(), scratched = point.Spawn();
		hurt.ApplyDamage(6);
		scratched.ApplyDamage(1);
		Make<BoosterHealFriends>("Heal", b => { b.amountHealed = 3; b.targetType = TargetHelper.Type.AllFriends; b.healingParticlesPrefab = Host.Prefab("Hearts"); b.gameObject.AddComponent<AudioSource>(); });
		Step();
		// 10 - 6 + 3 = 7, while 9 + 3 is capped at the maximum of 10.
		Assert.Equal(7, hurt.hitPoints);
		Assert.Equal(10, scratched.hitPoints);
		Assert.True(hurt.transform.Find("Hearts(Clone)"));
	}

	[Fact]
	public void BoosterEffectsFlyToTheirTargets()
	{
		At(Make<Camera>("Camera", c => c.tag = "MainCamera"), 0, 0, -10);
		At(Make<PuzzleCamera>("Puzzle Camera", p => p.gameObject.AddComponent<Camera>()), 50, 0, -10);
		Node("Core").gameObject.tag = "MonsterCore";
		BoosterFlyToMonster booster = At(Make<BoosterFlyToMonster>("Booster", b => b.explosionPrefab = Host.Prefab("Burst")), 50, 5, 7);
		Transform counter = Node("Counter");
		counter.gameObject.tag = "BoosterCtr";
		counter.position = new Vector3(3, 4, 0);
		BlockTrail trail = Make<BlockTrail>("Trail");
		Node("Token Container", Node("Puzzle UFO", Node("Puzzle"))).position = new Vector3(5, 5, 0);
		TokenFlyToContainer token = Make<TokenFlyToContainer>("Token");
		Assert.True(StepUntil(() => booster == null && trail == null && token == null, 100));
		Near(new Vector3(50, 0, 7), GameObject.Find("Burst(Clone)").transform.position, 0.2f);
		// The trail ends at the counter's (3,4,0) but at z -1.
		Near(new Vector3(3, 4, -1), trail.transform.position);
		Near(new Vector3(5, 5, 0), token.transform.position, 0.1f);
	}

	[Fact]
	public void PathGoesRoundAColliderInTheWay()
	{
		PathFinding walker = Make<PathFinding>("Walker", p => p.mask = -1);
		Transform goal = Node("Goal");
		goal.position = new Vector3(10, 0, 0);
		Collider wall = Box("Wall", new Vector3(5, 0, 0), new Vector3(2, 2, 2));
		walker.target = goal;
		Step();
		// With the wall's near corner at x 6 and z 1, one unit out along the diagonal is sqrt(0.5)
		// on each axis: (6.707, 0, 1.707).
		float corner = 1 + Mathf.Sqrt(0.5f);
		Near(new Vector3(5 + corner, 0, corner), walker.nextPoint);
		wall.gameObject.active = false;
		// Reassigning the target makes the walker plan again, now straight to the goal with the
		// wall inactive.
		walker.target = goal;
		Step();
		Near(goal.position, walker.nextPoint);
	}

	[Fact]
	public void PathIgnoresNearTargetsAndMaskedCollidersAndEndsAtTheTarget()
	{
		PathFinding walker = Make<PathFinding>("Walker", p => p.mask = 1);
		Transform goal = Node("Goal");
		goal.position = new Vector3(0.5f, 0, 0);
		walker.target = goal;
		Step();
		// A target within half a unit leaves nextPoint at the walker's own position.
		Assert.Equal(Vector3.zero, walker.nextPoint);
		// Layer 8 is outside mask 1, so this wall is not treated as in the way.
		Box("Wall", new Vector3(5, 0, 0), new Vector3(2, 2, 2)).gameObject.layer = 8;
		goal.position = new Vector3(10, 0, 0);
		// The goal's own collider must not block the path to it.
		goal.gameObject.AddComponent<Collider>().center = Vector3.up;
		walker.target = goal;
		Step();
		Near(goal.position, walker.nextPoint);
	}
}
