/*
 * Spawns enemies of enemyType in waves. Each time spawnTimer fires, one enemy from EnemyManager is
 * woken here and parented to this point. Once maxGroupCount have spawned, spawning is suspended.
 * When the last enemy parented here is killed, waveTimer starts, and when it fires, spawning
 * resumes. Game over stops both timers.
 */
using UnityEngine;
using System.Collections.Generic;

[ RequireComponent(typeof(SpriteRenderer)) ]
public class EnemySpawnPoint : MonoBehaviour {

    public Enemy.Type	enemyType = Enemy.Type.Town_Farmer;
    public float		spawnInterval;
    public float		waveInterval;
    public int			maxGroupCount;

    protected TimedAction	spawnTimer;      // How long between two reinforcements when there is a wave in progress
    protected TimedAction	waveTimer;       // How long between two waves

    int						myGroupCount;

    void Awake() {
        spawnTimer  = new TimedAction(spawnInterval);
        waveTimer   = new TimedAction(waveInterval);
    }

    void OnEnable () {
        Messenger.Listen(typeof(EnemyKilledMessage), OnEnemyKilled );
        Messenger.Listen(typeof(GameOverMessage), OnGameOver );
    }
	
	void OnDisable () {
        Messenger.Remove(typeof(EnemyKilledMessage), OnEnemyKilled );
        Messenger.Remove(typeof(GameOverMessage), OnGameOver );
    }

    void OnGameOver ( Message message ) {
        spawnTimer.active = false;
        waveTimer.active = false;
    }

    void OnEnemyKilled ( Message message ) {
        EnemyKilledMessage emsg = (EnemyKilledMessage) message;
        Enemy enemy             = emsg.source;

        if (enemy.transform.parent == transform) {
            // If this was the last child in the wave
            int numChildren = GetComponentsInChildren ( typeof ( Enemy ) ).Length;
            // The killed enemy is still a child when counted, so a count of 1 means no other Enemy
            // remains under this point.
            if ( numChildren == 1 ) {
              waveTimer.active = true;
            }
        }
    }

    void Start() {
        // At first only the spawn timer can run; the wave timer waits until a wave has been
        // cleared.
        waveTimer.active = false;
    }

    public Enemy Spawn() {
        Enemy enemy     = (Enemy) EnemyManager.Instance.GetEnemyOfType(enemyType);
        if (enemy != null) {
            enemy.Wake(transform.position);
            enemy.transform.parent = transform;
            new EnemySpawnedMessage(enemy);
        }
        return enemy;
    }

    void Update() {
        if (spawnTimer.Ready( Timer.deltaTime )) {
            // Post-increment: with maxGroupCount 3, the firings at counts 0, 1 and 2 spawn. The
            // fourth firing resets the count and suspends, so one extra interval passes before the
            // wave ends.
            if (myGroupCount++ < maxGroupCount) {
                Spawn();
            } else {
                myGroupCount = 0;
                // Suspend spawning
                spawnTimer.active = false;
            }
        }

        if (waveTimer.Ready( Timer.deltaTime )) {
            waveTimer.active = false;
            spawnTimer.active = true;
        }
    }

    void OnDrawGizmos() {
        if (maxGroupCount > 0) {
            Gizmos.DrawIcon(transform.position, "skull_icon.tif");
        }
    }
}
