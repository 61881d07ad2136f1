/*
 * A text label that caches its required GUIStuffMover in Awake and, through Foo, asks it to move
 * to toPosition.
 */
using UnityEngine;

[RequireComponent(typeof(GUIStuffMover))]
public class AnimatedTextLabel : TextLabel
{
    public Vector2 toPosition;

    private GUIStuffMover myMover;

    void Awake()
    {
        myMover = (GUIStuffMover)GetComponent(typeof(GUIStuffMover));
    }
    // Use this for initialization
    void Start ()
    {
    
    }

    void Foo()
    {
        myMover.Move(toPosition);
    }
}
