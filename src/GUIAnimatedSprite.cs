using UnityEngine;

/// <summary>
/// Draws one cell of a sprite sheet laid out in rows of numberOfColumn cells and advances it at
/// fps.
/// </summary>
public class GUIAnimatedSprite: CustomGUIComponent
{
    public Texture2D packedSpritesSheet;
    public float fps = 30.0f;
    public int numberOfColumn = 1;
    public int numberOfFrames = 1;
    public int spriteWidth = 64;
    public int spriteHeight = 64;
    public WrapMode wrapMode;
    public bool _animate = false;
    public bool _playOnce = false;

    public bool animate
    {
        get
        {
            return _animate;
        }
        set
        {
            _animate = value;
        }
    }
		
	public bool playOnce
	{
		get
		{
			return _playOnce;
		}
		set
		{
			_playOnce = value;
		}
	}

    private int currentIndex = 0;

    private TimedAction step;
    
    private int totalWidth;
    private int totalHeight;

    void Awake()
    {
        // Built in Awake from fps; change speed later through SetSpeed so the timer follows.
        step = new TimedAction(1.0f / fps);
    }

    void Start()
    {
        totalWidth = packedSpritesSheet.width;
        totalHeight = packedSpritesSheet.height;
    }

    public void Play()
    {
        animate = true;
    }

    public void Stop()
    {
        animate = false;
    }

    public void Reset()
    {
        GotoFrame(0);
    }

    public void StopAndReset()
    {
        Stop();
        Reset();
	}

	public void playAndStop()
	{
		Play();
		_playOnce = true;
	}

    public void GotoFrame(int index)
    {
        this.currentIndex = index;
    }

    public void SetSpeed(float fps)
    {
        this.fps = fps;
        step.delay = 1.0f / fps;
    }

    public override void Draw()
    {
        if (!gameObject.active) return;
        
        if (numberOfFrames == 1)
        {
            GUI.DrawTexture(rect, packedSpritesSheet);
        }
        else if (numberOfColumn != 0)
        {
            // The group encompasses the sprite and will clip anything outside of its borders because
            // we pass in a Rect that has the width and height of the sprite.
            // Another way to look at it is that the group is the window and our panorama is the wall.
            Rect temp = rect;
            GUI.BeginGroup(temp);

            // Frame 5 with 4 columns gives column 1, row 1.
            float x = currentIndex % numberOfColumn;
            float y = currentIndex / numberOfColumn;
                        
            // The ratio of drawn size to cell size scales the whole sheet to match.
            float width = (rect.width / spriteWidth);
            float height = (rect.height / spriteHeight);
            
            // The background image is larger than the group we create to clip it, so the image can be moved around
            // inside the group.  This is how we create scrolling.
            Rect bkRect = new Rect(-x * rect.width, -y * rect.height, width * totalWidth, height * totalHeight);
            
            GUI.DrawTexture(bkRect, packedSpritesSheet);

            // End the group we started above.  This is very important to remember!
            GUI.EndGroup();
        }
        
        // Advancing happens inside Draw, so the frame rate also depends on how often Draw runs.
        if (_animate  && step.Ready(Time.deltaTime))
        {
            currentIndex = (currentIndex + 1) % numberOfFrames;

            // The checks run on reaching the last frame, so a stop or reset happens before the
            // last frame is shown.
            if (currentIndex == numberOfFrames - 1)
            {
                if (playOnce)
                {
                    StopAndReset();
                    _playOnce = false;
                }

                if (wrapMode == WrapMode.Loop)
                {
                    // do nothing
                }
                else if (wrapMode == WrapMode.Once)
                {
                    StopAndReset();
                }
                else if (wrapMode == WrapMode.ClampForever)
                {
                    Stop();
                }
            }
        }
    }
}
