/*
 * Drops pooled enemies from a flying object. Start makes maxDropped inactive copies of
 * droppedEnemy and parks them far below the scene. While the flyer's x lies within [minX, maxX],
 * Update wakes one copy every dropInterval seconds at the flyer's position plus dropOffset. A
 * game-clear or game-over message clears droppedEnemy, and that stops further drops. FlyOut slides
 * the flyer 10 units to one side over one second with a PositionAnimator, and OnAnimationEnd then
 * destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class AerialEnemy : MonoBehaviour {

    public Enemy		droppedEnemy;
    public int			maxDropped;
    public float		dropInterval;
    public float		minX = -6.5f;
    public float		maxX = 6.5f;
    public Vector3		dropOffset;

    public enum Dir {
        Left,
        Right
    }

    // Cache
    List<Enemy>		myEnemyPool;
    int				objectCtr;
    TimedAction		myInterval = new TimedAction();

	void OnEnable () {
        Messenger.Listen(typeof(GameClearMessage), OnGameClear );
        Messenger.Listen(typeof(GameOverMessage), OnGameOver );
    }
	
	void OnDisable () {
        Messenger.Remove(typeof(GameClearMessage), OnGameClear );
        Messenger.Remove(typeof(GameOverMessage), OnGameOver );
    }

    void OnGameClear ( Message message ) {
        GameEnd();
    }

    void OnGameOver ( Message message ) {
        GameEnd();
    }

    void GameEnd () {
        droppedEnemy = null;
    }

    void Start() {
        // The pool size is fixed here, so at most maxDropped dropped enemies can be awake at once.
        myEnemyPool = new List<Enemy>(maxDropped);
        objectCtr = 0;
        for (int i = 0; i < maxDropped; ++i) {
            myEnemyPool.Add((Enemy) Instantiate(droppedEnemy));
            myEnemyPool[i].Reset();

            // Move them outta harm's way
            Vector3 pos = myEnemyPool[i].transform.position;
            // Parked at y = -100 so the inactive copies sit out of view until Wake moves them.
            pos.y = -100.0f;
            myEnemyPool[i].transform.position = pos;
        }

        StartTiming();
    }

    void Update() {
        if (droppedEnemy) {         // Stop dropping if there's no enemy assigned

            if (transform.position.x >= minX) {
                // If IN RANGE, drop when ready
                if ( transform.position.x <= maxX && myInterval.Ready( Timer.deltaTime ) ) {
                    DropEnemy();
                    StartTiming();
                }
            }
        }
    }

    void FlyOut ( Dir dir ) {
        PositionAnimator anim = GetComponent<PositionAnimator>();
        if ( anim == null )
            anim = gameObject.AddComponent<PositionAnimator>();
        // 10 units left or right along x. The animator then calls OnAnimationEnd, which destroys
        // this flyer.
        Vector3 movement = ( dir == Dir.Left ) ? -Vector3.right : Vector3.right;
        Vector3 newPos = transform.position + (movement * 10.0f);
        anim.StartFixedDurationAnimation(newPos, 1.0f );
    }

     void OnAnimationEnd () {
        Destroy(gameObject);
     }

    void StartTiming() {
        myInterval.Reset( dropInterval );
        myInterval.active = true;
    }

    void DropEnemy() {
        if (droppedEnemy == null) {
            return;
        }

        // Find Enemy That is Ready
        int i = objectCtr;
        // Round-robin search that checks the starting slot last. With maxDropped 3 and objectCtr
        // 1, it checks slots 2, 0 and then 1, and stops at the first inactive one. So the slot
        // used last is reused only when no other slot is free.
        do {    // find the next inactive enemy
            objectCtr++;
            if (objectCtr >= maxDropped) {
                objectCtr = 0;
            }
        } while (myEnemyPool[objectCtr].IsActive() && objectCtr != i);

        // GUARANTEE: the search ends on the starting slot only when no other is free.
        if (myEnemyPool[objectCtr].IsActive())
            return;

        // Drop
        if (!myEnemyPool[objectCtr].IsActive()) {

            // Force the size of it's parent
            Vector3 scale = myEnemyPool[objectCtr].transform.localScale;
            // The dropped enemy gets the opposite x-scale sign to the flyer: a positive flyer
            // scale gives a negative enemy scale, which Enemy reads as facing right.
            if (transform.localScale.x > 0.0f) {
                scale.x = -Mathf.Abs(scale.x);
            }
            else {
                scale.x = Mathf.Abs(scale.x);
            }
            myEnemyPool[objectCtr].transform.localScale = scale;

            myEnemyPool[objectCtr].Wake(transform.position + dropOffset);
        }
    }
}
