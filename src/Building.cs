/*
 * A stompable target that squashes, updates its HP bar and plays a stomp sound on each hit while
 * alive. The flow is ApplyDamage, then Squash, then DidSquash through SendMessage, which also
 * reaches any other component on the object with that method. At zero hit points it waits
 * timeBeforeExplode, then explodes and publishes BuildingConvertedMessage. It then releases what
 * it holds: tokens, a trapped friend or a group of enemies. Update finally hides it and destroys
 * it 0.2 s later.
 */
using UnityEngine;
using System.Collections;

public class Building : Target
{
	public Type type;
	public enum Type {
		Common_FireHydrant, Common_Flower1, Common_Flower2, Common_Bench,
		Common_Billboard1, Common_Billboard2, Common_LampPost, Common_Mailbox,
		Common_PhoneBooth, Common_WhaleFountain,
		
		Town_FarmHouse, Town_Windmill, Town_Farmhouse2, Town_Fences,
		Town_Haystack1, Town_Haystack2, Town_Haystack3, Town_Haystack4,
		Town_Well,
		
		City_TrafficLight, City_Cone, City_Dustbin, City_Playground,
		City_SuburbHouse1, City_SuburbHouse2,
		
		Space_AlienPlant1, Space_AlienPlant2, Space_ControlTower, Space_Hangar,
		Space_SatelliteDish,
		
		None,
	}
	
	public float timeBeforeExplode;
	
	public GameObject explosionPrefab;
	public GameObject smokePrefab;
	
	public AudioClip[] sfxConvertStomp = new AudioClip[9];	
	public int minTokenToSpawn;
	public int maxTokenToSpawn;
	public AudioClip sfxConvertStompFinal;
	
	public Droppable droppable;
	public enum Droppable {
		None, Token, Friend, Enemy,
	}
	
	private BuildingSquashedAnimator mySquashedAnimator;
	private bool myMarkForDestroy;
	private int myMaxHitPoints;
	
	/// <summary>
	/// Looks up the first Collider on this object or its children on every access.
	/// </summary>
	public Collider collider2 {
		get {
			return (Collider)GetComponentInChildren(typeof(Collider));
		}
	}
	
	void Awake()
	{
		mySquashedAnimator = (BuildingSquashedAnimator) GetComponent(typeof(BuildingSquashedAnimator));
		
		// The starting hitPoints are kept as the maximum for the HP bar ratio.
		myMaxHitPoints = hitPoints;
	}
	
	// Use this for initialization
	void Start ()
	{
	}

	void Squash()
	{
		mySquashedAnimator.AnimateSquash();
		
		SendMessage("DidSquash");
		
		Vector3 pos = transform.position;
		// Raises the smoke by half the collider's height above the pivot.
		pos.y += collider2.bounds.extents.y;
		
		Instantiate(smokePrefab, pos, Quaternion.identity);
	}
	
	void ReleaseTrappedFriend()
	{
		if (droppable != Building.Droppable.Friend) return;
		
		FriendSpawnPoint spawnPoint = (FriendSpawnPoint) GetComponentInChildren(typeof(FriendSpawnPoint));
		
		if (spawnPoint != null) {
			spawnPoint.Spawn();
		}
	}
	
	void ReleaseTrappedEnemy()
	{
		if (droppable != Building.Droppable.Enemy) return;
		
		EnemySpawnPoint spawnPoint = (EnemySpawnPoint) GetComponentInChildren(typeof(EnemySpawnPoint));
		
		if (spawnPoint != null) {
			
			// Spawns maxGroupCount enemies. Null results are skipped, and the rest are parented
			// under Entities/Enemies.
			int count = spawnPoint.maxGroupCount;
			Enemy enemy = null;
			
			for (int i=0;i<count;i++) {		
				enemy = spawnPoint.Spawn();
				if (enemy != null) {
					enemy.transform.parent = GameObject.Find("Entities/Enemies").transform;
				}
			}
		}
	}
	
	public override void ApplyDamage(int damage)
	{
		// Once converted, the building only waits to explode: further stomps do nothing.
		if (!alive) return;
		
		base.ApplyDamage(damage);
		
		Squash();
	}
	
	void DidSquash()
	{
		if (hpBar) {
			// For example, 3 of 4 hit points gives a bar value of 0.75.
			hpBar.value = (hitPoints * 1.0f) / myMaxHitPoints;
		}
		
		if (hitPoints <= 0) {
			if (audio.volume > 0f) {
				audio.PlayOneShot(sfxConvertStompFinal);
			}
			
			StartCoroutine(DestroyMe(timeBeforeExplode));
		} else {
			// Integer Random.Range excludes the upper bound, so every index of the clip array can
			// be picked.
			int index = Random.Range(0, sfxConvertStomp.Length);
			if (audio.volume > 0f) {
				audio.PlayOneShot(sfxConvertStomp[index]);
			}
		}
	}
	
	IEnumerator DestroyMe(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		Instantiate(explosionPrefab, transform.position, Quaternion.identity);

		new BuildingConvertedMessage(this);
	
		// Integer Random.Range excludes maxTokenToSpawn: min 2 and max 5 gives 2 to 4 tokens, and
		// equal bounds give exactly min.
		int spawnCount = Random.Range(minTokenToSpawn, maxTokenToSpawn);
		
		if (droppable == Building.Droppable.Token) {
			for (int i=0;i<spawnCount;i++) {
				Vector3 pos = collider2.bounds.center;
				pos.x += Random.Range(-0.5f, 0.5f);
				pos.z	+= Random.Range(-0.5f, 0.5f);
				
				// A null token is skipped and no drop message is sent for it.
				Token token = TokenManager.Instance.GetToken();
				if (token != null) {
					token.Wake(pos);
					new TokenDroppedMessage();
				}
				
				// Waits one frame per token, spreading the drops across frames.
				yield return 0;
			}
		}
		
		ReleaseTrappedFriend();
		ReleaseTrappedEnemy();
		
		// Destruction is handed to Update through this flag.
		myMarkForDestroy = true;
	}
	
	void Update()
	{
		if (myMarkForDestroy) {
			myMarkForDestroy = false;
			
			Renderer renderer = (Renderer) GetComponentInChildren(typeof(Renderer));
			// Only the first renderer found is hidden before the delayed destroy.
			renderer.enabled = false;
			
			Destroy(gameObject, 0.2f);
		}
	}
}
