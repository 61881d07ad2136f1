/*
 * Base for pooled enemies built on Target. Reset parks the enemy at its local origin and
 * deactivates it, and Wake places it in the world and activates it. The state setter runs the
 * OnExitState and OnEnterState hooks that subclasses override. For targeting, one randomly chosen
 * Monster-tagged object is found and cached. TargetNearest keeps that monster when it is close,
 * and otherwise takes the nearest active Friend. Facing comes only from the sign of localScale.x.
 * Resets after the first one also release trapped enemies or drop a token.
 */
using UnityEngine;

public class Enemy : Target {
    // Display animation cycles.
    public enum State {
        Idle,
        Hunt,
        Attack,
        Patrol,
        Slammed,
        TurnAround,
        WanderAround,
        RunAway,
        Dead
    }

    public enum Type {
        Town_Farmer,
        Town_Gunner,
        Town_Oxcart,
        Town_Tractor,
        Town_Chicken,

        City_Police,
        City_Granny,
        City_Fireman,
        City_SWAT,
        City_PoliceCar,
        City_FireTruck,
        City_MIB,
        
        Space_Alien,
        Space_Robot,
        Space_Astronaut,
        Space_Scientist,
        
        Anything
    }

    public Type 		type;
    public bool         wreckable;
    public GameObject   wreckPrefab;
    public bool			ignoreMonster;

    public bool			dropsToken = true;
    public float		chanceToDropToken = 0.5f;

    protected GameObject			myTarget;
    protected GameObject			myMonster;
    protected Platformer3DController myController;

    protected State					myState;
    protected State					myPrevState;

    float			myMonsterMinDistance = 5.0f;

    bool myHaveWeReset;

    /// <summary>
    /// Every assignment runs OnExitState for the old state and then OnEnterState for the new one,
    /// even when the value is unchanged. myPrevState keeps the old state for subclasses.
    /// </summary>
    public State state {
        get { return myState; }

        set {
            myPrevState = myState;
            OnExitState(myPrevState);
            myState = value;
            OnEnterState(myState);
        }
    }

    public virtual bool IsActive() {
        return gameObject.active;
    }

    /// <summary>
    /// The first call only sets the child AudioSource volume from the player's SFX setting.
    /// AerialEnemy calls Reset straight after Instantiate, so that first call happens while
    /// pooling. Each later call releases trapped enemies or drops a token. Every call ends parked
    /// at the local origin and inactive.
    /// </summary>
    public virtual void Reset() {
        // Death of actual game object has been delayed for sound, so do real cleanup on Wake.
        if ( myHaveWeReset ) {
            ReleaseTrappedEnemy();
        } else {
            AudioSource aud = GetComponentInChildren<AudioSource>();
            if ( aud ) {
                aud.volume = PlayerPrefsManager.VolumeSfx;
            }

            myHaveWeReset = true;
        }
        transform.localPosition = Vector3.zero;

        gameObject.active   = false;
    }

    public virtual void Wake(Vector3 worldPosition) {
        transform.position = worldPosition;
        gameObject.active = true;
    }

    /// <summary>
    /// The message is built while the enemy still has its old parent. EnemySpawnPoint.OnEnemyKilled
    /// compares that parent to its own transform, so reparenting first could hide the kill from it.
    /// </summary>
    public virtual void Kill() {
        new EnemyKilledMessage(this);

        // Don't harvest for DeadZone culling
        transform.parent = EnemyManager.Instance.transform;
    }

    /// <summary>
    /// Uses myTarget, which after TargetNearest may be a friend rather than the monster. An exact x
    /// match or a missing target returns false.
    /// </summary>
    public bool IsFacingMonster() {
        if (myTarget != null) {
            Vector3 monsterPos = myTarget.transform.position;
            float xAxisDelta = monsterPos.x - transform.position.x;

            if (((xAxisDelta > 0.0f) && IsFacingRight()) || ((xAxisDelta < 0.0f) && IsFacingLeft())) {
                return true;
            }
            else {
                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// A positive x scale means facing left and a negative one means facing right. A zero scale
    /// counts as neither.
    /// </summary>
    public bool IsFacingLeft() {
        return ((transform.localScale.x > 0.0f) ? true : false);
    }

    public bool IsFacingRight() {
        return ((transform.localScale.x < 0.0f) ? true : false);
    }

    // What we are doing for flipping is modifying the scale of the game object
    // Scaling is also applied to the children, making them flip accordingly.
    public void FlipLeft() {
        Vector3 scale = transform.localScale;

        if (scale.x < 0.0f) {
            scale.x = scale.x * -1.0f;
            transform.localScale = scale;
        }
    }

    public void FlipRight() {
        Vector3 scale = transform.localScale;

        if (scale.x > 0.0f) {
            scale.x = scale.x * -1.0f;
            transform.localScale = scale;
        }
    }

    public void Flip() {
        Vector3 scale = transform.localScale;
        scale.x = scale.x * -1.0f;
        transform.localScale = scale;
    }

    /// Protected

    protected virtual void Awake() {
        myController = GetComponent<Platformer3DController>();
    }

    void Start() {
    }

    protected virtual void OnExitState(Enemy.State s) {
    }

    protected virtual void OnEnterState(Enemy.State s) {
    }

    /// <summary>
    /// An x delta of exactly zero falls to FlipLeft.
    /// </summary>
    protected void DetermineInitialDirection() {
        myTarget = GetMonsterObject();
        if (myTarget != null) {
            Vector3 monsterPos = myTarget.transform.position;
            float xAxisDelta = monsterPos.x - transform.position.x;
            if (xAxisDelta > 0.0f) {
                FlipRight();
            }
            else {
                FlipLeft();
            }
        }
    }

    /// <summary>
    /// The pick is made once and cached, so later calls return the same monster even if others
    /// exist. The int Random.Range excludes its upper bound, which gives an index from 0 to
    /// Length-1. With no monsters, null is returned and a later call searches again.
    /// </summary>
    protected GameObject GetMonsterObject() {
        if (myMonster == null) {
            GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monster");

            if (monsters.Length > 0) {
                // random pick a monster
                int randMonster = Random.Range(0, monsters.Length);
                myMonster = monsters[randMonster];
            }
        }
        return myMonster;
    }

    /// <summary>
    /// Spawns the wreck with an explosion force from a point just below and in front of the enemy.
    /// It then plays a random kill clip on the wreck's own AudioSource, skipping a null clip or
    /// zero volume.
    /// </summary>
    void ReplaceWithWreck() {
        Vector3 myPos   = this.transform.position;
        GameObject wreck = (GameObject)Instantiate(wreckPrefab, myPos, wreckPrefab.transform.rotation);
        wreck.rigidbody.AddExplosionForce(400, myPos - Vector3.up * 0.1f + Vector3.forward * 0.1f, 0.0f, 30.0f);

        EnemySFX sfx    = this.GetComponent<EnemySFX>();
        if ( sfx && wreck.audio && sfx.sfxKill.Length > 0 ) {
            int sound   = Random.Range(0, sfx.sfxKill.Length);
            if ( sfx.sfxKill[sound] ) {
                wreck.audio.volume = PlayerPrefsManager.VolumeSfx;
                if ( wreck.audio.volume > 0.0f )
                    wreck.audio.PlayOneShot(sfx.sfxKill[sound]);
            }
        }

        // Random.Range(0, 2) yields only 0 or 1: half the time the wreck spins about x, otherwise
        // about z, with the sign set by facing.
        int rand = Random.Range(0, 2);
        if (rand == 0) {
            wreck.rigidbody.AddTorque(Vector3.right * 300);
        }
        else if (rand == 1) {
            if (IsFacingRight()) {
                wreck.rigidbody.AddTorque(Vector3.forward * 300);
            }
            else {
                wreck.rigidbody.AddTorque(Vector3.forward * -300);
            }
        }
    }

    /// <summary>
    /// ORs one bit per named layer into a mask. For example, a layer index of 8 contributes 1
    /// &lt;&lt; 8 = 256.
    /// </summary>
    int GetIgnoreMaskForWreck() {
        int otherLayers = (1 << LayerMask.NameToLayer("Building")) |
                          (1 << LayerMask.NameToLayer("Monster")) |
                          (1 << LayerMask.NameToLayer("Friend")) |
                          (1 << LayerMask.NameToLayer("Enemy"));

        return otherLayers;
    }

    /// <summary>
    /// Compares plain distances. With a monster 7 units away and active friends at 4 and 9, the
    /// friend at 4 wins. A monster at 3, which is under the 5-unit limit, is kept at once. With
    /// ignoreMonster set, the search starts from infinity, and myTarget stays null if no friend is
    /// active.
    /// </summary>
    protected virtual void TargetNearest() {
        Vector3 monsterPos  = Vector3.zero;
        float distanceSq    = Mathf.Infinity;

        myTarget    = ignoreMonster ? null : GetMonsterObject();
        if (myTarget != null) {
            monsterPos      = myTarget.transform.position - this.transform.position;
            distanceSq      = monsterPos.magnitude;

            if (distanceSq < myMonsterMinDistance) {
                return;
            }
        }

        GameObject[] friends = GameObject.FindGameObjectsWithTag("Friend");
        if (friends != null) {
            foreach (GameObject friend in friends) {
                if (!friend.active)
                    continue;

                Vector3 friendDistance = (friend.transform.position - transform.position);
                float distance = friendDistance.magnitude;

                if (distance < distanceSq) {
                    distanceSq = distance;
                    myTarget = friend;
                }
            }
        }
    }

    /// <summary>
    /// A group leader that carries an EnemySpawnPoint child spawns up to maxGroupCount minions
    /// around itself and moves them under "Entities/Enemies". Any other enemy may instead wake a
    /// token at its collider's center with probability chanceToDropToken.
    /// </summary>
    void ReleaseTrappedEnemy() {
        EnemySpawnPoint spawnPoint = (EnemySpawnPoint)GetComponentInChildren(typeof(EnemySpawnPoint));
        if (spawnPoint != null) {
            int maxCount    = spawnPoint.maxGroupCount;
            Enemy minion    = null;
            for (int i = 0; i < maxCount; ++i) {
                minion = spawnPoint.Spawn();
                if (minion != null) {
                    Vector3 pos = minion.transform.position;
                    // Scaled by 0.25, the x and z offsets fall in [-0.25, 0.5] and the y offset in
                    // [0, 0.75].
                    float rand = Random.Range(-1.0f, 2.0f);
                    pos.x += rand * 0.25f;
                    rand = Random.Range(0.0f, 3.0f);
                    pos.y += rand * 0.25f;
                    rand = Random.Range(-1.0f, 2.0f);
                    pos.z += rand * 0.25f;
                    minion.transform.position = pos;
                    minion.transform.parent = GameObject.Find("Entities/Enemies").transform;
                }
            }
        }
        else {
            // Not an v. 2.1+ enemy group leader
            if (dropsToken && Random.Range(0.0f, 1.0f) < chanceToDropToken) {

                // Assumes that we will show a coin
                Vector3 pos = this.colliderInChildren.bounds.center;
                Token token = TokenManager.Instance.GetToken();
                if (token != null) {
                    token.Wake(pos);
                    TokenDroppedMessage tokenDropped = new TokenDroppedMessage();
                }
            }
        }
    }
}
