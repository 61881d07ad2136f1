/*
 * Exercises friends, the messenger and the friend counter through small scenes. World lays down
 * ground, a far-off monster and a portal trigger. Pal builds friend prefabs with shared stats: 10
 * hit points, sight range 8 and at most 10 from the monster. Pool fills the FriendManager, and
 * Spawn wakes one pooled friend through a spawn point. Tests then move the monster and step
 * frames, reading friend state, the messages heard and the icons the counter draws. Counter makes
 * Gui and a MainGame before the counter itself.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FriendTests : SceneTest
{
	Monster myMonster;

	// Ground with its top at y=0, the monster far to the right, the portal's trigger over x -5..-3.
	void World()
	{
		Make<Collider>("Ground", c => { c.size = new Vector3(100, 1, 100); c.transform.position = new Vector3(0, -0.5f, 0); });
		myMonster = Make<Monster>("Monster", m => { m.tag = "Monster"; m.transform.position = new Vector3(20, 0.5f, 0); });
		Make<Portal>("Portal", p => {
			p.tag = "Portal";
			p.transform.position = new Vector3(-4, 0.5f, 0);
			Collider c = p.gameObject.AddComponent<Collider>();
			c.isTrigger = true;
			c.size = new Vector3(2, 2, 2);
			p.gameObject.AddComponent<AudioSource>().clip = new AudioClip("portal");
		});
	}

	/// <summary>
	/// Prefab named after the friend type. setup runs after the defaults, so it can change any of
	/// them.
	/// </summary>
	static T Pal<T>(Friend.Type type, System.Action<T> setup = null) where T : Friend
	{
		return Prefab<T>(type.ToString(), f => {
			f.gameObject.AddComponent<Platformer3DController>();
			f.gameObject.AddComponent<PathFinding>();
			f.gameObject.AddComponent<AudioSource>();
			f.wayPointPrefab = Host.Prefab("Waypoint").transform;
			f.tag = "Friend";
			f.type = type;
			f.hitPoints = 10;
			f.sightRange = 8;
			f.maxDistanceToMonster = 10;
			f.sfxFriendDie = new AudioClip("die");
			if (setup != null)
				setup(f);
		});
	}

	static FriendManager Pool(Friend[] prefabs, params int[] counts)
	{
		return Make<FriendManager>("Friends", m => { m.friendPrefabs = prefabs; m.numberOfFriends = counts; });
	}

	static Friend Spawn(float x)
	{
		// Builds a spawn point at x that asks for any type, and returns the friend it takes from
		// the pool.
		return Make<FriendSpawnPoint>("Spawn", s => { s.friendType = Friend.Type.Anything; s.transform.position = new Vector3(x, 0.5f, 0); }).Spawn();
	}

	static FriendsSavedCounter Counter(int min, bool tutorial = false)
	{
		Gui();
		Make<MainGame>("Game");
		GUIAnimatedSprite glow = Prefab<GUIAnimatedSprite>("Glow", g => g.packedSpritesSheet = Image("glow"));
		return Make<FriendsSavedCounter>("Counter", c => {
			c.friendTrappedImage = Image("trapped");
			c.friendSavedImage = Image("saved");
			c.friendExtraImage = Image("extra");
			c.circleGlowEffectsPrefab = c.deathIconPrefab = glow;
			c.minFriendToSave = min;
			c.isTutorial = tutorial;
		});
	}

	/// <summary>
	/// Counts the draws that used the given texture, for counting counter icons.
	/// </summary>
	static int Icons(string texture)
	{
		return Host.Drawn.FindAll(d => d.texture == texture).Count;
	}

	[Fact]
	public void MessengerDeliversToListenersOfTheExactType()
	{
		int heard = 0;
		Messenger.ReceiveMessageDelegate listener = m => heard++;
		// Listening twice with the same delegate still delivers only once.
		Messenger.Listen(typeof(GameClearMessage), listener);
		Messenger.Listen(typeof(GameClearMessage), listener);
		// A message of another type does not reach GameClearMessage listeners, so heard counts
		// only the GameClearMessage.
		new GameOverMessage();
		new GameClearMessage();
		Assert.Equal(1, heard);
		Messenger.Remove(typeof(GameClearMessage), listener);
		new GameClearMessage();
		Assert.Equal(1, heard);
		// A listener that leaves while it hears does not make the next one miss the message.
		Messenger.ReceiveMessageDelegate leaver = null;
		leaver = m => Messenger.Remove(typeof(GameClearMessage), leaver);
		Messenger.Listen(typeof(GameClearMessage), leaver);
		Messenger.Listen(typeof(GameClearMessage), listener);
		new GameClearMessage();
		Assert.Equal(2, heard);
		Messenger.Remove(typeof(GameClearMessage), listener);
		// Listening on the Message base type, or on a type that is not a message, throws.
		Assert.Throws<System.Exception>(() => Messenger.Listen(typeof(Message), listener));
		Assert.Throws<System.Exception>(() => Messenger.Listen(typeof(Friend), listener));
	}

	[Theory]
	[InlineData(false, 1)]
	[InlineData(true, 0)]
	public void CounterCountsSavesAndDeaths(bool tutorial, int allSaved)
	{
		// Three cats are pooled and two must be saved, so two trapped icons and one extra icon are
		// drawn.
		Pool(new Friend[] { Pal<Friend>(Friend.Type.Cat) }, 3);
		FriendsSavedCounter counter = Counter(2, tutorial);
		List<AllFriendsSavedMessage> all = Heard<AllFriendsSavedMessage>();
		List<GameOverMessage> over = Heard<GameOverMessage>();
		Step(2);
		Assert.Equal(2, Icons("trapped"));
		Assert.Equal(1, Icons("extra"));
		// The second save reaches the minimum of 2 and sends AllFriendsSavedMessage, except in the
		// tutorial.
		new FriendSavedMessage(null);
		Assert.Empty(all);
		new FriendSavedMessage(null);
		Assert.Equal(allSaved, all.Count);
		Step(30);
		Assert.Equal(2, counter.savedCount);
		Assert.Equal(2, Icons("saved"));
		// After one death there is no game over yet. By the third death exactly one has been sent.
		new FriendDiedMessage(null);
		Assert.Empty(over);
		new FriendDiedMessage(null);
		new FriendDiedMessage(null);
		Assert.Single(over);
	}

	[Fact]
	public void FriendFollowsMonsterIntoPortalAndIsSaved()
	{
		World();
		Pool(new Friend[] { Pal<Friend>(Friend.Type.Cat) }, 1);
		FriendsSavedCounter counter = Counter(1);
		List<FriendSavedMessage> saved = Heard<FriendSavedMessage>();
		Friend friend = Spawn(4);
		// The monster is 16 away, past sightRange 8, so the friend stays idle.
		Step(10);
		Assert.Equal(Friend.State.Idle, friend.state);
		// At 4 away the friend walks over, stops within 1 of the monster, and holds that spot
		// while in Follow.
		myMonster.transform.position = new Vector3(0, 0.5f, 0);
		Assert.True(StepUntil(() => Vector3.Distance(friend.transform.position, myMonster.transform.position) <= 1));
		Vector3 stop = friend.transform.position;
		Step(20);
		Assert.Equal(stop, friend.transform.position);
		Assert.Equal(Friend.State.Follow, friend.state);
		// At 20 away the monster is beyond maxDistanceToMonster 10, so one step drops the friend
		// back to Idle.
		myMonster.transform.position = new Vector3(20, 0.5f, 0);
		Step();
		Assert.Equal(Friend.State.Idle, friend.state);
		// The monster at -6 is back in sight and past the portal trigger over -5..-3. The
		// following friend passes through the portal and is saved, deactivated and counted, and
		// the portal clip plays once.
		myMonster.transform.position = new Vector3(-6, 0.5f, 0);
		Assert.True(StepUntil(() => saved.Count > 0));
		Assert.Same(friend, saved[0].friend);
		Assert.False(friend.gameObject.active);
		Assert.Equal(1, Played("portal"));
		Assert.Equal(1, counter.savedCount);
	}

	[Fact]
	public void PortalTakesOnlyFollowingFriends()
	{
		World();
		Pool(new Friend[] { Pal<Friend>(Friend.Type.Cat) }, 1);
		// Spawned inside the portal but with the monster far away, the friend never follows, so it
		// stays Idle.
		Friend friend = Spawn(-4);
		Step(20);
		Assert.Equal(Friend.State.Idle, friend.state);
	}

	[Fact]
	public void DyingFriendReportsAndGameClearEndsTheRest()
	{
		World();
		Pool(new Friend[] { Pal<Friend>(Friend.Type.Cat) }, 2);
		List<FriendDiedMessage> died = Heard<FriendDiedMessage>();
		Friend first = Spawn(4), second = Spawn(8);
		Step();
		// Damage of 10 equals its hit points. That gives one death message, deactivation, and the
		// die clip played once.
		first.ApplyDamage(10);
		Step(60);
		Assert.Same(first, Assert.Single(died).friend);
		Assert.False(first.gameObject.active);
		Assert.Equal(1, Played("die"));
		// Game clear kills the remaining friend too, making two death messages.
		new GameClearMessage();
		Step(60);
		Assert.Equal(2, died.Count);
		Assert.False(second.gameObject.active);
	}

	[Fact]
	public void FollowingFriendThatDiesIsLostOnce()
	{
		World();
		Pool(new Friend[] { Pal<Friend>(Friend.Type.Cat) }, 1);
		List<FriendLostMessage> lost = Heard<FriendLostMessage>();
		// Spawned 4 from the monster, which is inside sight range, so it starts following.
		Friend friend = Spawn(16);
		Assert.True(StepUntil(() => friend.state == Friend.State.Follow));
		friend.ApplyDamage(10);
		Step(60);
		Assert.False(friend.gameObject.active);
		// Dying while following sends exactly one FriendLostMessage.
		Assert.Single(lost);
	}

	[Fact]
	public void WandererWandersWhileIdle()
	{
		World();
		Pool(new Friend[] { Pal<FriendWanderer>(Friend.Type.Cat) }, 1);
		Friend friend = Spawn(4);
		// With the monster out of sight, a wanderer still moves more than 1 from its spawn within
		// 500 steps without leaving Idle.
		Assert.True(StepUntil(() => Vector3.Distance(new Vector3(4, 0.5f, 0), friend.transform.position) > 1, 500));
		Assert.Equal(Friend.State.Idle, friend.state);
	}

	[Fact]
	public void AggressiveFriendHuntsStrikesAndRetreats()
	{
		World();
		myMonster.transform.position = new Vector3(0, 0.5f, 0);
		Pool(new Friend[] { Pal<FriendAggressive>(Friend.Type.Bear, f => {
			// Layer 9 in the mask matches the body collider below, which sits on layer 9 as a
			// child of the enemy target.
			f.attackLayerMask = 1 << 9;
			f.attackRange = 1.5f;
			f.attackDelay = 1;
			f.attackDamage = 3;
		}) }, 1);
		Target enemy = Make<Target>("Enemy", t => t.hitPoints = 10);
		Make<Collider>("Body", c => { c.tag = "Enemy"; c.gameObject.layer = 9; }, enemy.transform);
		enemy.transform.position = new Vector3(6, 0.5f, 0);
		Friend friend = Spawn(2);
		// The first strike takes 10 - 3 = 7, made within the 1.5 attack range. The next strike
		// does not come within 40 steps but does within 60, leaving 4.
		Assert.True(StepUntil(() => enemy.hitPoints < 10));
		Assert.Equal(7, enemy.hitPoints);
		Assert.True(Vector3.Distance(friend.transform.position, enemy.transform.position) <= 1.5f);
		Step(40);
		Assert.Equal(7, enemy.hitPoints);
		Step(20);
		Assert.Equal(4, enemy.hitPoints);
		// Moving the portal far away keeps the friend from being saved, so it can be seen to
		// return to the monster at -4 and follow it.
		GameObject.FindWithTag("Portal").transform.position = new Vector3(-40, 0.5f, 0);
		myMonster.transform.position = new Vector3(-4, 0.5f, 0);
		Assert.True(StepUntil(() => Vector3.Distance(friend.transform.position, myMonster.transform.position) <= 1));
		Assert.Equal(Friend.State.Follow, friend.state);
	}

	[Fact]
	public void MainGameStartsWhenTheTimerRunsAndClearsWhenAllAreSaved()
	{
		Gui();
		PauseScreen pause = Make<PauseScreen>("Pause", p => p.buttonResume = p.buttonRestart = p.buttonHowToPlay = p.buttonQuit = Make<PauseScreenButton>("Button"));
		List<GameStartMessage> start = Heard<GameStartMessage>();
		List<GameClearMessage> clear = Heard<GameClearMessage>();
		// While Timer.pause is set the game does not start: there is no start message, the pause
		// screen is off and the objective display is unfinished.
		Timer.pause = true;
		MainGame game = Make<MainGame>("Game");
		Step(5);
		Assert.Empty(start);
		Assert.False(pause.isEnabled || game.finishedObjectiveDisplay);
		Timer.pause = false;
		Step(5);
		Assert.Single(start);
		Assert.True(pause.isEnabled && game.finishedObjectiveDisplay);
		// All friends saved becomes one game-clear message on the next step.
		new AllFriendsSavedMessage();
		Step();
		Assert.Single(clear);
	}

	[Fact]
	public void FriendPoolGivesInactiveFriendsByType()
	{
		// One cat and two cows make three instances in all.
		FriendManager pool = Pool(new Friend[] { Pal<Friend>(Friend.Type.Cat), Pal<Friend>(Friend.Type.Cow) }, 1, 2);
		Assert.Equal(3, pool.numberOfFriendsInstantiated);
		Friend cat = pool.GetFriendOfType(Friend.Type.Cat);
		Assert.Equal(Friend.Type.Cat, cat.type);
		cat.Wake(Vector3.zero);
		// The only cat is awake, so no cat is left. Anything then gives a cow with index 1, and a
		// type never pooled gives null.
		Assert.Null(pool.GetFriendOfType(Friend.Type.Cat));
		Friend cow = pool.GetFriendOfType(Friend.Type.Anything);
		Assert.Equal(Friend.Type.Cow, cow.type);
		Assert.Equal(1, cow.index);
		Assert.Null(pool.GetFriendOfType(Friend.Type.Bear));
	}
}
