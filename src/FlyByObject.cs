/*
 * Flies one instance of a prefab across the screen again and again. Each flight runs x from one
 * edge of the start box to the other, picks y and z for the start and end inside the box, and
 * picks a random speed. Update moves each axis toward its destination and adds a sine bob on y.
 * When all axes have arrived, a random wait between minWaitDelay and maxWaitDelay runs before the
 * next flight. A game-over or game-clear message stops new flights.
 */
using UnityEngine;

public class FlyByObject : MonoBehaviour {

    public enum Direction {
        Left,
        Right,
        DoNotCare
    }

    ///////////
    // EDITABLE
    ///////////

    public GameObject	flyingObjectPrefab;

    // Bounding box to randomize positions
    public Vector3		minStartPosition;
    public Vector3		maxStartPosition;

    // Randomize flight speed
    public float		minSpeed;
    public float		maxSpeed;

    public Direction	defaultImageFacing;     // how the default image is facing
    public Direction	flightDirection;        // obect flying into or out of this side of the screen

    public float		startDelay;     // wait before the 1st flight
    public float		minWaitDelay;   // wait before subsequent flights
    public float		maxWaitDelay;

    public float		sinMotionAmplitude;

    Vector3				myCurrPos;
    Vector3				myCurrDest;
    Vector3				myCurrSpeed;
    GameObject			myInstance;

    bool				myFlyLeft;

    TimedAction			myDelayTimer   = new TimedAction();
    bool				myFinishedFlight = true;

    bool				myIsActive		 = true;

    void OnEnable() {
        Messenger.Listen(typeof(GameOverMessage), OnGameEnd);
        Messenger.Listen(typeof(GameClearMessage), OnGameEnd);
    }

    void OnDisable() {
        Messenger.Remove(typeof(GameOverMessage), OnGameEnd);
        Messenger.Remove(typeof(GameClearMessage), OnGameEnd);
    }

    void Start() {
        myInstance = (GameObject) Instantiate(flyingObjectPrefab);
        if (myInstance == null) {
            print("WARNING: no prefab has been assigned as the flying object; no changes will be visible.");
        }

        if ( myInstance.audio ) {
            myInstance.audio.volume = PlayerPrefsManager.VolumeSfx;
        }
  
        // Put the instance off screen
        myCurrPos.x = 100;
        myDelayTimer.Reset(startDelay);
        myDelayTimer.active = true;
    }

    void Update() {
        if (myInstance == null)
            return;

        myFinishedFlight = true;

        // &= on bools does not short-circuit, so all three axes still move every frame; the flight
        // counts as finished only when each axis reports done.
        myFinishedFlight &= UpdateCoord(ref myCurrPos.x, ref myCurrSpeed.x, myCurrDest.x);
        myFinishedFlight &= UpdateCoord(ref myCurrPos.y, ref myCurrSpeed.y, myCurrDest.y);
        myFinishedFlight &= UpdateCoord(ref myCurrPos.z, ref myCurrSpeed.z, myCurrDest.z);

        // The first finished frame stops the audio and arms a random wait. Later frames poll that
        // timer. At Start the timer is already armed with startDelay and all speeds are zero, so
        // the first flight begins after startDelay.
        if (myFinishedFlight && !myDelayTimer.active) {
            if ( myInstance.audio ) {
                myInstance.audio.Stop();
            }
            myDelayTimer.Reset( Random.Range ( minWaitDelay, maxWaitDelay ) );
            myDelayTimer.active = true;
        }
        else if (myFinishedFlight) {
            if (myDelayTimer.Ready( Timer.deltaTime ) || myDelayTimer.delay == 0.0f) {
                StartFlight();
            }
        }

        // The per-second bob rate is sinMotionAmplitude times sin(πt/2), which repeats every 4
        // seconds. It is also applied between flights.
        myCurrPos.y += Timer.deltaTime * sinMotionAmplitude * Mathf.Sin(Time.time*Mathf.PI / 2.0f);
        myInstance.transform.position = myCurrPos;
    }

    /// <summary>
    /// Moves one axis by aSpeed × deltaTime × 50. For example, a speed of 0.1 at deltaTime 0.02
    /// moves 0.1 units in that frame. An overshoot is clamped to the destination and the speed set
    /// to zero, and a zero speed is what later frames read as finished.
    /// </summary>
    bool UpdateCoord(ref float aPos, ref float aSpeed, float aDest) {
        bool isFinished = false;

        if (aSpeed == 0.0f) {
            isFinished = true;
        }
        else if (aPos < aDest) {
            aPos += aSpeed * Timer.deltaTime * 50.0f;
            if (aPos >= aDest) {
                aPos = aDest;
                aSpeed = 0.0f;
                isFinished = true;
            }
        }
        else if (aPos > aDest) {
            aPos -= aSpeed * Timer.deltaTime * 50.0f;
            if (aPos <= aDest) {
                aPos = aDest;
                aSpeed = 0.0f;
                isFinished = true;
            }
        }
        else if (aPos == aDest) {
            aSpeed = 0.0f;
            isFinished = true;
        }

        return isFinished;
    }

    void StartFlight() {
        if (myIsActive == false)
            return;

        switch (flightDirection) {
            case Direction.Left:
                myCurrPos.x = maxStartPosition.x;
                myCurrDest.x = minStartPosition.x;
                break;

            case Direction.Right:
                myCurrPos.x = minStartPosition.x;
                myCurrDest.x = maxStartPosition.x;
                break;

            // Picks Left or Right at random, runs StartFlight with it and restores DoNotCare. The
            // check below then returns, because the inner call has already set up the whole
            // flight.
            case Direction.DoNotCare:
                myFlyLeft = true;
                if (Random.Range(0, 2) == 0) {
                    myFlyLeft = false;
                }

                if (myFlyLeft == true) {
                    flightDirection = Direction.Left;
                    StartFlight();
                    flightDirection = Direction.DoNotCare;
                }
                else {
                    flightDirection = Direction.Right;
                    StartFlight();
                    flightDirection = Direction.DoNotCare;
                }
                break;
        }

        if (flightDirection == Direction.DoNotCare)
            return;

        // Randomly select position and speed
        myCurrPos.y = Random.Range(minStartPosition.y, maxStartPosition.y);
        myCurrPos.z = Random.Range(minStartPosition.z, maxStartPosition.z);
        myCurrDest.y = Random.Range(minStartPosition.y, maxStartPosition.y);
        myCurrDest.z = Random.Range(minStartPosition.z, maxStartPosition.z);

        myCurrSpeed.x = Random.Range(minSpeed, maxSpeed);

        // k makes every axis arrive together. With an x distance of 10 at speed 0.5, k = 0.05, so
        // a y distance of 2 gets speed 0.1 and both axes take the same time. If the x start equals
        // the destination, k stays 1.
        float k = 1f;
        if (myCurrDest.x != myCurrPos.x) {
            k = myCurrSpeed.x / Mathf.Abs(myCurrDest.x - myCurrPos.x);
        }

        myCurrSpeed.y = k * Mathf.Abs(myCurrDest.y - myCurrPos.y);
        myCurrSpeed.z = k * Mathf.Abs(myCurrDest.z - myCurrPos.z);

        // Mirrors only when the image's facing is opposite to the flight direction. A DoNotCare
        // facing never mirrors.
        if (((defaultImageFacing == Direction.Left) && (flightDirection == Direction.Right)) ||
            ((defaultImageFacing == Direction.Right) && (flightDirection == Direction.Left))) {
            // mirror
            Vector3 localScale = myInstance.transform.localScale;
            localScale.x = -Mathf.Abs(localScale.x);
            myInstance.transform.localScale = localScale;
        }
        else {
            // no mirror
            Vector3 localScale = myInstance.transform.localScale;
            localScale.x = Mathf.Abs(localScale.x);
            myInstance.transform.localScale = localScale;
        }

        if ( myInstance.audio ) {
            myInstance.audio.Play();
        }

        myFinishedFlight = false;
        myDelayTimer.active = false;
    }

    void OnDrawGizmos() {
        if (flyingObjectPrefab != null) {
            Gizmos.DrawIcon(transform.position, "skull_icon.tif");
        }
    }

    /// <summary>
    /// Stops only new flights, because StartFlight checks the flag; a flight under way still
    /// finishes.
    /// </summary>
    void OnGameEnd ( Message message ) {
        myIsActive = false;
    }
}
