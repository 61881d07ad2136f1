/*
 * Plays a sound when the object tagged "Monster" comes within the attack range of this object's
 * Target component. Update finds the monster again every frame and keeps an in-range flag, so the
 * sound fires only on the step from outside to inside the range. PlaySound blocks further sounds
 * until a coroutine waits soundCooldown seconds and re-arms the flag.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Target))]        // Require Target
public class AcquireTargetAction : MonoBehaviour {

    public float   soundCooldown;
    public AudioClip   targetAcquiredSound;

    bool mySoundCooldownOk;
    bool myTargetAcquired;

    // Cache
    GameObject myTarget;

    Target   mySelf;

    void Start() {
        // Pretend we're ready for a sound to happen
        mySoundCooldownOk = true;

        myTargetAcquired = false;

        mySelf = GetComponent<Target>();
    }

    void Update() {
        // Get our target
        myTarget = GameObject.FindWithTag("Monster"); // Monsters are defined by tag
        if (mySelf && myTarget) {
            Vector3 dist = myTarget.transform.position - transform.position;
            float distance = dist.magnitude;
            // While the monster stays in range the flag stays set, so no sound repeats until it
            // has left and come back.
            if (!myTargetAcquired && distance <= mySelf.attackRange) {
                myTargetAcquired = true;
                PlaySound();
            }
            else if (myTargetAcquired && distance > mySelf.attackRange) {
                myTargetAcquired = false;
            }
        }
    }

    IEnumerator WaitForSoundCooldown() {
        yield return new WaitForSeconds(soundCooldown);
        mySoundCooldownOk = true;
    }

    void PlaySound() {
        if (audio && mySoundCooldownOk) {
            if (audio.volume > 0.0f)
                audio.PlayOneShot(targetAcquiredSound);
            mySoundCooldownOk = false;
            StartCoroutine(WaitForSoundCooldown());
        }
    }

    void OnEnable () {
        mySoundCooldownOk = true;
    }
}
