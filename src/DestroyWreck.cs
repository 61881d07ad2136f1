/*
 * Removes a wreck when it touches a Stage, Building or DeadZone tag, first publishing an
 * EnemySplashedMessage. Otherwise it is removed after destroyDelay seconds.
 */
using UnityEngine;
using System.Collections;

public class DestroyWreck : MonoBehaviour {
    public float destroyDelay;

    void OnTriggerEnter(Collider other) {
        if (other.tag == "Stage" || other.tag == "Building" || other.tag == "DeadZone") {
            new EnemySplashedMessage(gameObject);
            Destroy(gameObject);
        }
    }

    IEnumerator Start() {
        yield return new WaitForSeconds(destroyDelay);
        if (this != null) {
            Destroy(gameObject);
        }
    }
}
