/*
 * Base class for the hand-drawn GUI items: each holds an id, a screen rect and a layer, and
 * subclasses override Draw to paint themselves within that rect.
 */
using UnityEngine;

public abstract class CustomGUIComponent : MonoBehaviour, IDrawable
{
    public string _name;
    public Rect _rect;
	
	public int guiLayer;
	
	[HideInInspector]
	public bool editMode;

    public string id
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
        }
    }

    public Rect rect
    {
        get
        {
            return _rect;
        }
        set
        {
            _rect = value;
        }
    }
	
    public bool OnHover
    {
        get
        {
			// Hover is false while GUI is disabled; otherwise it is true when the current GUI
			// event's mouse position falls inside rect.
			if (!GUI.enabled) return false;
			
            return rect.Contains(Event.current.mousePosition);
        }
    }
	
	void Start ()
	{
	}
    
	public virtual void Draw ()
	{
	}
    
    public void SetPosition(float x, float y)
    {
        _rect.x = x;
        _rect.y = y;
    }

    protected void SetSize(float width, float height)
    {
        _rect.width = width;
        _rect.height = height;
    }
}
