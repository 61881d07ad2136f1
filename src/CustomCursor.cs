/*
 * Replaces the system cursor with a texture drawn at the mouse position plus offset. One instance
 * is kept as a static singleton; it hides the hardware cursor, then registers with GUIManager on
 * layer 4 after its first frame ends. Update picks the texture state from the left mouse button
 * unless the state is Special.
 */
using UnityEngine;
using System.Collections;

public class CustomCursor : CustomGUIComponent
{
	public enum State
	{
		MouseUp,
		MouseDown,
		Special
	}
	
    // Instance
    private static CustomCursor instance;
    public static CustomCursor Instance
    {
        get
        {
            if (instance == null)
                Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
            return instance;
        }
    }
	
    // Called when our app quits
    public void OnApplicationQuit()
    {
        instance = null;
    }

    public Texture2D[] images = new Texture2D[2] ;

    public Vector2 offset;

	void Awake()
	{
        // A later copy destroys its own GameObject, so the first instance stays the singleton.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
	}
    
    private State myState = State.MouseUp;
    public State state
    {
        get
        {
            return myState;
        }
        set
        {
			myState = value;
        }
    }

    IEnumerator Start ()
    {
        if (instance != this)
        {
            yield return 0;
        }

        Screen.showCursor = false;

        yield return new WaitForEndOfFrame();

        GUIManager.Instance.Add(this, 4);
    }

    public override void Draw()
    {
        Rect r = this.rect;

        Vector2 p = Event.current.mousePosition;

        r.x = p.x + offset.x;
        r.y = p.y + offset.y;

        // The enum value picks the texture: MouseUp uses images[0] and MouseDown uses images[1].
        int index = (int)myState;
        
        GUI.DrawTexture(r, images[index]);
    }

	void Update()
	{
        if (instance != this) return;

        // Special stays in place until other code sets state again.
        if (state != State.Special) {
		    if (Input.GetMouseButton(0)) {
				state = CustomCursor.State.MouseDown;
		    } else {
			    state = CustomCursor.State.MouseUp;
		    }
        }
	}
}
