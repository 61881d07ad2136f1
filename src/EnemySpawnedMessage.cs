/*
 * Carries a newly spawned enemy and publishes itself as soon as it is constructed.
 */
using UnityEngine;

public class EnemySpawnedMessage : Message {

    public Enemy enemy;

    public EnemySpawnedMessage(Enemy enemy) {
        this.enemy = enemy;
        Publish();
    }
}
