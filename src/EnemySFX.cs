/*
 * Plays random clips on this object's AudioSource when it receives ApplyDamage or DidAttack. Hit
 * points are read from the Enemy component, which is looked up lazily. A hurt clip plays while hit
 * points stay above zero, and a kill clip plays otherwise. An empty array or zero volume means no
 * sound.
 */
using UnityEngine;

public class EnemySFX : MonoBehaviour {
    public AudioClip[]  sfxHurt     = new AudioClip[5];
    public AudioClip[]  sfxAttack   = new AudioClip[4];
    public AudioClip[]  sfxKill     = new AudioClip[5];

    public bool         lessNoisyForAttackSound;

    Enemy               myEnemy;
    bool                myKill;

    public float hitPoints {
        get {
            if (!myEnemy) {
                myEnemy = (Enemy)GetComponent(typeof(Enemy));
            }

            return myEnemy.hitPoints;
        }
    }

    void ApplyDamage(int  damage) {
        if ( hitPoints > 0.0f ) {
            if ( sfxHurt.Length == 0 )
                return;

            int sound   = Random.Range(0, sfxHurt.Length);
            if ( audio.volume > 0.0f )
                audio.PlayOneShot(sfxHurt[sound]);
        }
        else if ( sfxKill.Length > 0 ) {
            int sound   = Random.Range(0, sfxKill.Length);
            if ( sfxKill[sound] && audio.volume > 0.0f )
                audio.PlayOneShot(sfxKill[sound]);
        }
    }

    void DidAttack() {
        if ( sfxAttack.Length == 0 )
            return;

        int sound = Random.Range ( 0, sfxAttack.Length );
        if ( lessNoisyForAttackSound ) {
            // The int overload returns 0 to 19, so with lessNoisyForAttackSound set, only a 0
            // plays the clip: one attack in twenty.
            float rand  = Random.Range(0, 20);

            // modify random to alter effect
            if ( rand > 0.0f ) {
                return;
            }
        }

        if ( audio.volume > 0.0f )
            audio.PlayOneShot(sfxAttack[sound]);
    }
}
