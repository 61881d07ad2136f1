using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GuiWidgetTests : SceneTest
{
	/// <summary>
	/// Rect of the first draw record whose texture name matches, for widgets that draw images
	/// rather than text.
	/// </summary>
	static Rect At(string texture)
	{
		return Host.Drawn.Find(d => d.texture == texture).rect;
	}

	[Fact]
	public void TextLabelSizesToItsTextAndDraws() {
		TextLabel label = Make<TextLabel>("Label", l => { l._text = "Score"; l.SetPosition(100, 0); });
		Gui().Add(label);
		Step();
		// Five characters give width 40 and ten give 80, so the expected sizes follow 8 pixels a
		// character, with a line height of 19.2.
		Assert.Equal(new Rect(100, 0, 40, 19.2f), Drawn("Score")[0].rect);
		label.text = "Best score";
		// The rect resizes as soon as text is set, with no Step in between.
		Assert.Equal(80f, label.rect.width);
	}

	[Fact]
	public void TextButtonClicksWithSoundsUnlessDisabled() {
		// The list is taken before any click and read afterwards, so it fills as
		// ButtonClickedMessage values are sent.
		List<ButtonClickedMessage> clicks = Heard<ButtonClickedMessage>();
		GUIManager gui = Gui();
		TextButton button = Make<TextButton>("Play", b => {
			b.gameObject.AddComponent<AudioSource>();
			b.text = "Play";
			b.rect = new Rect(100, 100, 200, 50);
			b.mouseHoverSound = new AudioClip("hover");
			b.mouseClickSound = new AudioClip("click");
		});
		gui.Add(button);
		// (150, 120) lies inside the 200 by 50 rect at (100, 100); two frames of hovering come
		// before the click, and the hover sound must still count only once.
		Host.Mouse(new Vector2(150, 120));
		Step(2);
		Click(150, 120);
		Assert.Same(button, clicks[0].source);
		Assert.Equal(new[] { 1, 1 }, new[] { Played("hover"), Played("click") });
		button.enable = false;
		Click(150, 120);
		// A disabled button draws with kind Label, and its click is not reported, which the single
		// click at the end confirms.
		Assert.Equal("Label", Drawn("Play")[0].kind);
		button.enable = true;
		// With layer 0 turned off, the re-enabled button's click is not reported either.
		gui.SetLayerEnabled(0, false);
		Click(150, 120);
		Assert.Single(clicks);
	}

	[Fact]
	public void ImageButtonClicksHoversAndLocks() {
		List<ButtonClickedMessage> clicks = Heard<ButtonClickedMessage>();
		ImageButton button = Make<ImageButton>("Start", b => {
			b.rect = new Rect(100, 100, 200, 50);
			b.normalImage = Image("normal");
			b.hoverImage = Image("hover");
			b.lockedImage = Image("locked");
			b.mouseHoverSound = new AudioClip("hover");
			b.mouseDownSound = new AudioClip("down");
			b.mouseErrorSound = new AudioClip("error");
		});
		Gui().Add(button);
		Step();
		Assert.True(Shows("normal"));
		// The click leaves the button showing its hover image, with one click message and one each
		// of the hover and down sounds.
		Click(150, 120);
		Assert.True(Shows("hover"));
		Assert.Same(button, clicks[0].source);
		Assert.Equal(new[] { 1, 1 }, new[] { Played("hover"), Played("down") });
		// Locking stops the click message, plays the error sound instead and switches to the
		// locked image.
		button.isLocked = true;
		Click(150, 120);
		Assert.Single(clicks);
		Assert.Equal(1, Played("error"));
		Assert.True(Shows("locked"));
	}

	[Fact]
	public void ToggleImageButtonFlipsOncePerChange() {
		List<ButtonClickedMessage> clicks = Heard<ButtonClickedMessage>();
		ToggleImageButton toggle = Make<ToggleImageButton>("Sound", b => {
			b.rect = new Rect(100, 100, 50, 50);
			b.mouseDownSound = new AudioClip("down");
			b.mouseErrorSound = new AudioClip("error");
		});
		Gui().Add(toggle);
		Click(120, 120);
		// The three frames after the click check that clicked stays true, so one click flips it
		// only once.
		Step(3);
		Assert.True(toggle.clicked);
		Assert.Single(clicks);
		Click(120, 120);
		Assert.False(toggle.clicked);
		toggle.isLocked = true;
		Click(120, 120);
		Assert.False(toggle.clicked);
		// Two accepted clicks give two messages and two down sounds; the click while locked adds
		// only the error sound.
		Assert.Equal(new[] { 2, 2, 1 }, new[] { clicks.Count, Played("down"), Played("error") });
	}

	[Fact]
	public void QuickIconShowsTooltipWhileHoveredAndUnlocked() {
		QuickIcon icon = Make<QuickIcon>("Bomb", q => {
			q.rect = new Rect(100, 100, 50, 50);
			q.iconImage = Image("icon");
			q.iconRect = new Rect(10, 10, 30, 30);
			q.tooltipText = "Bombs";
			q.tooltipRect = new Rect(0, -60, 200, 50);
			q.tooltipTextRect = new Rect(5, 5, 190, 40);
		});
		Gui().Add(icon);
		Step();
		// iconRect is offset from the icon's rect: (100 + 10, 100 + 10) gives (110, 110), keeping
		// its 30 by 30 size.
		Assert.Equal(new Rect(110, 110, 30, 30), At("icon"));
		Assert.Empty(Drawn("Bombs"));
		Host.Mouse(new Vector2(120, 120));
		Step();
		// The tooltip text nests two offsets: (100, 100) plus tooltipRect (0, -60) plus
		// tooltipTextRect (5, 5) gives (105, 45).
		Assert.Equal(new Rect(105, 45, 190, 40), Drawn("Bombs")[0].rect);
		// The mouse is still over the icon, yet locking hides the tooltip.
		icon.isLocked = true;
		Step();
		Assert.Empty(Drawn("Bombs"));
	}

	/// <summary>
	/// Ten steps of 0.05 cover one run of the 4 frames and a bit more: Loop wraps back to 0,
	/// ClampForever holds frame 3, and Once or playAndStop show 0 where frame 3 would come.
	/// </summary>
	[Theory]
	[InlineData(WrapMode.Loop, false, "0011223300")]
	[InlineData(WrapMode.Loop, true, "0011220000")]
	[InlineData(WrapMode.Once, false, "0011220000")]
	[InlineData(WrapMode.ClampForever, false, "0011223333")]
	public void GUIAnimatedSpriteStepsFramesAtFps(WrapMode mode, bool playOnce, string shown) {
		GUIAnimatedSprite sprite = Make<GUIAnimatedSprite>("Sprite", s => {
			s.packedSpritesSheet = new Texture2D(256, 64);
			s.rect = new Rect(0, 0, 64, 64);
			s.fps = 10;
			s.numberOfColumn = s.numberOfFrames = 4;
			s.wrapMode = mode;
		});
		Gui().Add(sprite);
		if (playOnce)
			sprite.playAndStop();
		else
			sprite.Play();
		string frames = "";
		for (int i = 0; i < shown.Length; i++) {
			// At fps 10 a frame lasts 0.1 seconds, two steps of 0.05, which is why the digits come
			// in pairs.
			Step(1, 0.05f);
			// The sheet is drawn shifted left 64 pixels per column inside the 64-wide rect, so -x
			// / 64 is the frame index shown.
			frames += (int)(Host.Drawn[0].rect.x / -64);
		}
		Assert.Equal(shown, frames);
	}

	[Fact]
	public void PopUpDialogPagesThroughAndEnds() {
		List<DialogClickedMessage> pages = Heard<DialogClickedMessage>();
		List<UserEndDialogMessage> ends = Heard<UserEndDialogMessage>();
		ImageButton next = Make<ImageButton>("Next", b => {
			b.rect = new Rect(300, 200, 80, 40);
			b.textRect = new Rect(0, 0, 80, 40);
		});
		PopUpDialog dialog = Make<PopUpDialog>("Dialog", d => {
			d.rect = new Rect(100, 100, 400, 300);
			d.textRect = new Rect(20, 20, 360, 160);
			d.buttonNext = next;
		});
		dialog.AddDialog("one");
		dialog.AddDialog("two");
		dialog.AddDialog("three");
		Gui().Add(dialog);
		Step();
		// The text rect is offset from the dialog: (100 + 20, 100 + 20), keeping its 360 by 160
		// size.
		Assert.Equal(new Rect(120, 120, 360, 160), Drawn("one")[0].rect);
		Assert.NotEmpty(Drawn("Next"));
		// The Next button's rect is offset from the dialog too, covering (400, 300) to (480, 340)
		// on screen, so (420, 320) hits it.
		Click(420, 320);
		Click(420, 320);
		Step();
		// The second click reports index 2, the third of three pages, and the button then reads
		// OK.
		Assert.Equal(2, pages[1].index);
		Assert.NotEmpty(Drawn("three"));
		Assert.NotEmpty(Drawn("OK"));
		Assert.Empty(ends);
		// On the last page a click ends the dialog: no further page message, and one end message
		// naming the dialog.
		Click(420, 320);
		Assert.Equal(2, pages.Count);
		Assert.Same(dialog, ends[0].dialog);
	}

	[Fact]
	public void SpeechBubblePointsAtItsSourceShowsAndFadesOut() {
		Make<Camera>("Camera", c => c.tag = "MainCamera").transform.position = new Vector3(0, 0, -10);
		// bounds.max at (2, 1): 120 pixels a unit from the screen's centre
		Collider source = Make<Collider>("Friend", c => c.transform.position = new Vector3(1.5f, 0.5f, 0));
		string text = "Help us get down from this tower before it falls on us";
		SpeechBubble bubble = Make<SpeechBubble>("Bubble", b => {
			b.gameObject.AddComponent<AudioSource>();
			b.text = text;
			b.style.wordWrap = true;
			b.style.border = new RectOffset(10, 10, 10, 10);
			b.source = source.gameObject;
			b.autoRemove = true;
			b.popupSound = new AudioClip("pop");
		});
		Gui().Add(bubble);
		bubble.Refresh();
		bubble.StartCoroutine(bubble.Show(1));
		Step(45);
		Assert.Equal(1, Played("pop"));
		// Screen y grows downward from the centre (960, 600): world (2, 1) lands at (960 + 240,
		// 600 - 120) = (1200, 480); the bubble's bottom sits at 480, its left 30 pixels before
		// 1200, and 38.4 is twice the 19.2 line height.
		Assert.Equal(new Rect(1170, 480 - 38.4f, 400, 38.4f), bubble.rect);
		Assert.Equal(1f, Drawn(text)[0].color.a);
		// The second argument caps the frames waited: the bubble must fade below half alpha within
		// 30 frames and, with autoRemove, be destroyed within 15 more.
		Assert.True(StepUntil(() => bubble.alpha < 0.5f, 30));
		Assert.True(bubble);
		Assert.True(StepUntil(() => !bubble, 15));
		// One more frame is stepped so the draw list comes from a frame after the destruction.
		Step();
		Assert.Empty(Drawn(text));
	}

	[Fact]
	public void AnimatedTextLabelSlidesOnFoo() {
		AnimatedTextLabel label = Make<AnimatedTextLabel>("Title", l => {
			l._text = "Level 1";
			l.SetPosition(100, 100);
			l.toPosition = new Vector2(500, 300);
		});
		Gui().Add(label);
		// The slide starts on the Foo message; after two steps of 0.25, half a second, it is
		// halfway at (300, 200), and after a second in all it rests on toPosition.
		label.SendMessage("Foo");
		Step(2, 0.25f);
		Assert.Equal(new Vector2(300, 200), new Vector2(Drawn("Level 1")[0].rect.x, Drawn("Level 1")[0].rect.y));
		Step(2, 0.25f);
		Assert.Equal(new Vector2(500, 300), new Vector2(label.rect.x, label.rect.y));
	}

	[Fact]
	public void CustomCursorFollowsTheMouseWithItsImages() {
		Gui();
		Make<CustomCursor>("Cursor", c => {
			c.images = new[] { Image("up"), Image("down") };
			c.rect = new Rect(0, 0, 32, 32);
			c.offset = new Vector2(-4, -4);
		});
		Host.Mouse(new Vector2(500, 400));
		Step(2);
		Assert.False(Screen.showCursor);
		// The offset shifts the image from the mouse, (500 - 4, 400 - 4), and showCursor has been
		// turned off.
		Assert.Equal(new Rect(496, 396, 32, 32), At("up"));
		Host.Mouse(new Vector2(600, 300));
		Host.MouseButton(0, true);
		Step();
		Assert.Equal(new Rect(596, 296, 32, 32), At("down"));
	}

	[Fact]
	public void ButtonAnimatorNudgesAndRestores() {
		TextLabel label = Make<TextLabel>("Star", l => { l._text = "*"; l.SetPosition(100, 50); });
		ButtonAnimator animator = label.gameObject.AddComponent<ButtonAnimator>();
		Gui().Add(label);
		animator.Slide();
		Step(1, 0.5f);
		// Slide is called again mid-slide, yet the test still expects x nudged 10 pixels left to
		// 90 now, and back at 100 with isAnimating false one half-second later.
		animator.Slide();
		Assert.Equal(90f, Drawn("*")[0].rect.x);
		Step(1, 0.5f);
		Assert.Equal(100f, Drawn("*")[0].rect.x);
		Assert.False(animator.isAnimating);
	}

	[Fact]
	public void ButtonRectAnimatorMovesToARect() {
		TextLabel label = Make<TextLabel>("Panel", l => { l._text = "Panel"; l.rect = new Rect(100, 100, 40, 20); });
		ButtonRectAnimator animator = label.gameObject.AddComponent<ButtonRectAnimator>();
		Gui().Add(label);
		animator.TransformRect(new Rect(300, 200, 80, 60));
		Step(1, 0.5f);
		// Halfway, every field is the mean of start and target: (100 + 300) / 2 = 200, (100 + 200)
		// / 2 = 150, (40 + 80) / 2 = 60, (20 + 60) / 2 = 40.
		Assert.Equal(new Rect(200, 150, 60, 40), Drawn("Panel")[0].rect);
		Step(1, 0.5f);
		Assert.Equal(new Rect(300, 200, 80, 60), label.rect);
		Assert.False(animator.animating);
	}

	[Fact]
	public void GUIAlphaAnimatorFadesASprite() {
		GUIStaticSpriteWithAlpha sprite = Make<GUIStaticSpriteWithAlpha>("Decor", s => s.texture = Image("decor"));
		GUIAlphaAnimator animator = sprite.gameObject.AddComponent<GUIAlphaAnimator>();
		animator.startAlpha = 1;
		Gui().Add(sprite);
		animator.LerpAlpha();
		Step(1, 0.5f);
		// From startAlpha 1, the fade is at 0.5 after the first half-second and at 0 after the
		// second.
		Assert.Equal(0.5f, Host.Drawn[0].color.a);
		Step(1, 0.5f);
		Assert.Equal(0f, Host.Drawn[0].color.a);
	}

	[Fact]
	public void FlashTextFlashesAndFades() {
		// The label starts fully transparent (Color.clear), so any alpha drawn after Flash comes
		// from FlashText.
		TextLabel label = Make<TextLabel>("Combo", l => { l._text = "Combo!"; l.textStyle.normal.textColor = Color.clear; });
		FlashText flash = label.gameObject.AddComponent<FlashText>();
		flash.fadeTime = 1;
		Gui().Add(label);
		Step();
		flash.SendMessage("Flash");
		Step(1, 0.5f);
		// With fadeTime 1, alpha is 0.5 half a second after Flash and has reached 0 a second
		// later.
		Assert.Equal(0.5f, Drawn("Combo!")[0].color.a);
		Step(2, 0.5f);
		Assert.Equal(0f, Drawn("Combo!")[0].color.a);
	}

	[Fact]
	public void BigNotificationTextRisesAndFadesAway() {
		BigNotificationText note = Make<BigNotificationText>("Note", n => {
			n.text = "x2";
			n.floatingSpeed = 2;
			n.lifespanSeconds = 1;
			n.textColor = Color.white;
		});
		Step(1, 0.5f);
		Assert.Equal("x2", note.guiText.text);
		Assert.Equal(0.5f, note.guiText.material.color.a);
		// From y 0, floatingSpeed 2 gives y 1 after 0.5 seconds, and alpha is the 0.5 left of the
		// 1-second lifespan.
		Assert.Equal(1f, note.transform.position.y);
		Step(1, 0.5f);
		// A destroyed object tests false, so the note is gone once its 1-second lifespan has
		// passed.
		Assert.False(note);
	}

	[Fact]
	public void DynamicTextFadesAndIsDestroyed() {
		DynamicText text = Make<DynamicText>("Points", t => t.lifespanSeconds = 2);
		Step(1, 0.5f);
		Assert.Equal(0.25f, text.guiTexture.color.a);
		Step(1, 0.5f);
		Assert.False(text);
	}
}
