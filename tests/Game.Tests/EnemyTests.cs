/*
 * Drives enemy behaviour through small scenes. Each test builds ground, the monster and a token
 * pool, then fills an EnemyManager pool with prefabs made by Foe. It wakes one enemy from that
 * pool and steps frames while checking hit points, played clips and broadcast messages. Foe gives
 * every prefab the same parts and stats: 10 hit points, 5 damage, a range of 1.5, a delay of 1 and
 * a sure token drop. Melee and Patrol add the type-specific parts on top of that. Spawn asks the
 * pool's Instance for any inactive enemy, so Pool has to run before it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest
{
	Monster myMonster;

	// Ground with its top at y=0, the monster, a character, at x, and a token to drop.
	void World(float x)
	{
		Make<Collider>("Ground", c => { c.size = new Vector3(100, 1, 100); c.transform.position = new Vector3(0, -0.5f, 0); });
		myMonster = Make<Monster>("Monster", m => {
			m.tag = "Monster";
			m.hitPoints = 100;
			m.gameObject.AddComponent<CharacterController>();
			m.transform.position = new Vector3(x, 0.5f, 0);
		});
		Make<TokenManager>("Tokens", t => { t.tokenPrefab = Prefab<Token>("Token"); t.numberOfTokens = 1; });
	}

	/// <summary>
	/// Builds a prefab named after the enemy type with the components an enemy uses. setup runs
	/// last, so it can override any of these defaults, and a null setup keeps them all.
	/// </summary>
	static T Foe<T>(Enemy.Type type, System.Action<T> setup = null) where T : Enemy
	{
		return Prefab<T>(type.ToString(), e => {
			GameObject go = e.gameObject;
			go.AddComponent<Platformer3DController>();
			go.AddComponent<PathFinding>();
			go.AddComponent<AudioSource>();
			go.AddComponent<Renderer>().sharedMaterial = new Material((Shader)null);
			go.AddComponent<PlaneSpriteAnimator>();
			EnemySFX sfx = go.AddComponent<EnemySFX>();
			sfx.sfxHurt = new[] { new AudioClip("hurt") };
			sfx.sfxAttack = new[] { new AudioClip("attack") };
			sfx.sfxKill = new[] { new AudioClip("kill") };
			e.type = type;
			e.tag = "Enemy";
			e.hitPoints = 10;
			e.attackDamage = 5;
			e.attackRange = 1.5f;
			e.attackDelay = 1;
			// A drop chance of 1 means every kill drops a token, which the death test counts.
			e.chanceToDropToken = 1;
			if (setup != null)
				setup(e);
		});
	}

	/// <summary>
	/// Farmer melee prefab whose walk, attack and die animations share one animator. wreckable
	/// chooses whether a kill also brings in the Wreck prefab, which is given a Rigidbody and an
	/// AudioSource here.
	/// </summary>
	static MeleeEnemy Melee(bool wreckable = false)
	{
		return Foe<MeleeEnemy>(Enemy.Type.Town_Farmer, m => {
			m.animWalk = m.animAttack = m.animDie = m.GetComponent<PlaneSpriteAnimator>();
			m.wreckable = wreckable;
			m.wreckPrefab = Host.Prefab("Wreck");
			m.wreckPrefab.AddComponent<Rigidbody>();
			m.wreckPrefab.AddComponent<AudioSource>();
		});
	}

	static EnemyManager Pool(Enemy[] prefabs, params int[] counts)
	{
		return Make<EnemyManager>("Enemies", m => { m.enemyPrefabs = prefabs; m.numberOfEnemies = counts; });
	}

	/// <summary>
	/// Takes any inactive enemy from the pool and wakes it at (x, y).
	/// </summary>
	static Enemy Spawn(float x, float y = 0.5f)
	{
		Enemy enemy = EnemyManager.Instance.GetEnemyOfType(Enemy.Type.Anything);
		enemy.Wake(new Vector3(x, y, 0));
		return enemy;
	}

	/// <summary>
	/// Friendly target with 100 hit points, tagged Friend, standing on the ground at the same
	/// height as the monster.
	/// </summary>
	static Target Pal(float x)
	{
		return Make<Target>("Friend", t => {
			t.tag = "Friend";
			t.hitPoints = 100;
			t.gameObject.AddComponent<CharacterController>();
			t.transform.position = new Vector3(x, 0.5f, 0);
		});
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void MeleeEnemyHuntsAttacksDiesAndIsReset(bool wreckable)
	{
		// The monster is at 0 and the enemy spawns at 6, so the enemy has to walk in before its
		// first hit.
		World(0);
		Pool(new Enemy[] { Melee(wreckable) }, 1);
		List<EnemyKilledMessage> killed = Heard<EnemyKilledMessage>();
		List<TokenDroppedMessage> tokens = Heard<TokenDroppedMessage>();
		Enemy enemy = Spawn(6);
		Assert.True(StepUntil(() => myMonster.hitPoints < 100));
		// One hit of attackDamage 5 gives 100 - 5 = 95.
		Assert.Equal(95, myMonster.hitPoints);
		Assert.Equal(1, Played("attack"));
		// With attackDelay 1, the second hit does not come within the next 45 steps but lands
		// within the 10 after them, giving 95 - 5 = 90.
		Step(45);
		Assert.Equal(95, myMonster.hitPoints);
		Step(10);
		Assert.Equal(90, myMonster.hitPoints);
		// A hit of 4 on 10 hit points leaves 6, so only the hurt clip plays. The next 6 bring it
		// to 0 and kill it.
		enemy.SendMessage("ApplyDamage", 4);
		Assert.Equal(1, Played("hurt"));
		enemy.SendMessage("ApplyDamage", 6);
		Assert.Same(enemy, Assert.Single(killed).source);
		// A wreckable kill plays the kill clip twice, once more than a plain kill.
		Assert.Equal(wreckable ? 2 : 1, Played("kill"));
		Assert.Equal(wreckable, GameObject.Find("Wreck(Clone)") != null);
		// Two steps later the enemy is back in the pool. It is inactive, healed to the prefab's 10
		// hit points, has dropped one token, and is handed out again for its type.
		Step(2);
		Assert.False(enemy.IsActive());
		Assert.Equal(10, enemy.hitPoints);
		Assert.Single(tokens);
		Assert.Same(enemy, EnemyManager.Instance.GetEnemyOfType(Enemy.Type.Town_Farmer));
	}

	[Fact]
	public void MeleeEnemyHuntsTheNearestFriendUntilGameOver()
	{
		// The monster is parked at 10, far from the enemy at 0, while the friend at -1.2 is
		// already inside the 1.5 attack range.
		World(10);
		Pool(new Enemy[] { Melee() }, 1);
		Target friend = Pal(-1.2f);
		Spawn(0);
		Step(2);
		Assert.Equal(95, friend.hitPoints);
		// At -4 the friend is out of range, so the next hit needs the enemy to follow it.
		friend.transform.position = new Vector3(-4, 0.5f, 0);
		Assert.True(StepUntil(() => friend.hitPoints < 95));
		// After the game-over message no more hits land: the friend stays at 90 after two hits,
		// and the monster is never attacked.
		new GameOverMessage();
		Step(100);
		Assert.Equal(90, friend.hitPoints);
		Assert.Equal(100, myMonster.hitPoints);
	}

	[Fact]
	public void EnemyThatIgnoresTheMonsterLeavesItBe()
	{
		World(1);
		Pool(new Enemy[] { Melee() }, 1);
		// The monster at 1 is within the 1.5 range of the enemy at 0, so only ignoreMonster keeps
		// it at 100.
		Spawn(0).ignoreMonster = true;
		Step(100);
		Assert.Equal(100, myMonster.hitPoints);
	}

	/// <summary>
	/// Oxcart patrol prefab with a child trigger sensor 2 wide that carries a
	/// BuildingCollisionHandler. Its bump clip is what the slam test counts.
	/// </summary>
	static PatrolEnemy Patrol()
	{
		return Foe<PatrolEnemy>(Enemy.Type.Town_Oxcart, p => {
			p.animWalking = p.animTurning = p.animDying = p.GetComponent<PlaneSpriteAnimator>();
			p.sfxBump = new AudioClip("bump");
			GameObject sensor = new GameObject("Sensor");
			sensor.transform.parent = p.transform;
			sensor.AddComponent<Collider>().size = new Vector3(2, 1, 1);
			sensor.collider.isTrigger = true;
			sensor.AddComponent<BuildingCollisionHandler>();
		});
	}

	[Fact]
	public void PatrolEnemyTurnsAtWallsAndSlamsAFriend()
	{
		World(-20);
		// The wall spans x -4.5 to -3.5 and is 4 high, left of the spawn at 1. The friend waits on
		// the right at 8.
		Make<Collider>("Wall", c => { c.size = new Vector3(1, 4, 4); c.transform.position = new Vector3(-4, 2, 0); });
		Target friend = Pal(8);
		Pool(new Enemy[] { Patrol() }, 1);
		Enemy enemy = Spawn(1);
		Step();
		// The patroller starts heading left and turns at the wall, with x below -2 by the time it
		// faces right. It then runs into the friend for a single 5-point slam.
		Assert.True(enemy.IsFacingLeft());
		Assert.True(StepUntil(() => enemy.IsFacingRight()));
		Assert.True(enemy.transform.position.x < -2);
		Assert.True(StepUntil(() => friend.hitPoints < 100));
		Assert.Equal(95, friend.hitPoints);
		Assert.Equal(Enemy.State.Slammed, enemy.state);
		Assert.Equal(1, Played("bump"));
	}

	[Fact]
	public void PatrolEnemyDiesInADeadZone()
	{
		World(-20);
		// Tagging the ground DeadZone makes it lethal; the enemy is dropped onto it from y = 2.
		GameObject.Find("Ground").tag = "DeadZone";
		Pool(new Enemy[] { Patrol() }, 1);
		List<EnemyKilledMessage> killed = Heard<EnemyKilledMessage>();
		Enemy enemy = Spawn(0, 2);
		// The enemy is killed and then deactivated, each within 100 steps, with exactly one kill
		// message.
		Assert.True(StepUntil(() => killed.Count > 0, 100));
		Assert.True(StepUntil(() => !enemy.IsActive(), 100));
		Assert.Single(killed);
	}

	[Fact]
	public void AcquireTargetActionSoundsOncePerEntryIntoRange()
	{
		// The monster starts at 10, outside the gun's attack range of 3.
		World(10);
		Make<AcquireTargetAction>("Gun", a => {
			a.soundCooldown = 1;
			a.targetAcquiredSound = new AudioClip("aim");
			a.GetComponent<Target>().attackRange = 3;
			a.gameObject.AddComponent<AudioSource>();
		});
		Step(5);
		Assert.Equal(0, Played("aim"));
		// Entering range at x = 2 plays the sound once, and it does not repeat over 60 steps in
		// range.
		myMonster.transform.position = new Vector3(2, 0.5f, 0);
		Step(60);
		Assert.Equal(1, Played("aim"));
		// Leaving and coming back after those 60 steps sounds again. Doing it once more two steps
		// later is still inside soundCooldown, so the count stays at 2.
		myMonster.transform.position = new Vector3(10, 0.5f, 0);
		Step();
		myMonster.transform.position = new Vector3(2, 0.5f, 0);
		Step();
		Assert.Equal(2, Played("aim"));
		myMonster.transform.position = new Vector3(10, 0.5f, 0);
		Step();
		myMonster.transform.position = new Vector3(2, 0.5f, 0);
		Step();
		Assert.Equal(2, Played("aim"));
	}

	[Fact]
	public void TargetDamageIsBlockedByShieldAndHealsUpToFull()
	{
		HPBar bar = Make<HPBar>("Bar");
		Target target = Make<Target>("Target", t => { t.hitPoints = 10; t.hpBar = bar; });
		// Damage of 4 on 10 leaves 6, and the bar shows 6 / 10 = 0.6.
		target.ApplyDamage(4);
		Assert.Equal(0.6f, bar.value, 3);
		// While the shield is on, damage is dropped and hit points stay at 6.
		target.ApplyShieldEffect(true);
		target.ApplyDamage(4);
		Assert.Equal(6, target.hitPoints);
		target.ApplyShieldEffect(false);
		// Negative damage heals. 6 + 10 would be 16, but it stops at the full 10 and the bar reads
		// 1.
		target.ApplyDamage(-10);
		Assert.Equal(10, target.hitPoints);
		Assert.Equal(1f, bar.value);
	}

	[Fact]
	public void EnemyPoolGivesInactiveEnemiesByType()
	{
		// One farmer and two gunners are pooled; the counts pair with the prefabs by position.
		EnemyManager pool = Pool(new Enemy[] { Melee(), Foe<MeleeEnemy>(Enemy.Type.Town_Gunner, m => m.animWalk = m.GetComponent<PlaneSpriteAnimator>()) }, 1, 2);
		Enemy farmer = pool.GetEnemyOfType(Enemy.Type.Town_Farmer);
		Assert.Equal(Enemy.Type.Town_Farmer, farmer.type);
		farmer.Wake(Vector3.zero);
		// The only farmer is awake, so asking for a farmer gives null rather than another type.
		// Anything falls through to a gunner, and a type never pooled gives null.
		Assert.Null(pool.GetEnemyOfType(Enemy.Type.Town_Farmer));
		Assert.Equal(Enemy.Type.Town_Gunner, pool.GetEnemyOfType(Enemy.Type.Anything).type);
		Assert.Null(pool.GetEnemyOfType(Enemy.Type.City_Police));
	}
}
