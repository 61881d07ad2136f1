using UnityEngine;

public class TokenFlyToContainer : MonoBehaviour
{
    private Vector3 myEndPosition;
    public float speed = 10.0f;

    public TokenFlyToContainer()
    {
    }

    private void Start()
    {
        // Looked up once, so later moves of the container are not followed.
        GameObject tokenContainer = GameObject.Find("Puzzle/Puzzle UFO/Token Container");

        if (tokenContainer) {
            myEndPosition = tokenContainer.transform.position;
        } else {
            // myEndPosition then stays Vector3.zero, so the token flies to the world origin.
            Debug.Log(GetType() + ": Cant find token container object.");
        }
    }

    private void Update()
    {
        if (this == null) {
            return;
        }

        // Closes a fraction of the remaining gap each frame, slowing near the end; Timer.deltaTime
        // of 0.01 closes 10%.
        transform.position = Vector3.Lerp(transform.position, myEndPosition, Timer.deltaTime * 10.0f);

        // The slowing approach never quite arrives, so a threshold ends it.
        if (Vector3.Distance(transform.position, myEndPosition) < 0.1f) {
            Destroy(gameObject);
        }
    }
}
