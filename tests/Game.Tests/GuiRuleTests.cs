using UnityEngine;
using Xunit;

public class GuiRuleTests : SceneTest
{
	/// <summary>
	/// Counts OnAnimationEnd calls on its object, so the animator test can check the end message
	/// arrives exactly once.
	/// </summary>
	class EndCounter : MonoBehaviour
	{
		public int ends;

		void OnAnimationEnd() {
			ends++;
		}
	}

	/// <summary>
	/// The object name and _text are the same string, so the draw list can be matched by text;
	/// guiLayer sets the layer the first test sorts on.
	/// </summary>
	static TextLabel Label(string text, int layer)
	{
		return Make<TextLabel>(text, l => { l._text = text; l.guiLayer = layer; });
	}

	[Fact]
	public void GUIManagerDrawsLayersInOrderUntintedAndSkipsDestroyed() {
		GUIManager gui = Gui();
		// Added out of layer order: the layer-2 label goes in first, yet the expected draw list
		// puts it last, after the layer-0 labels in the order they were added.
		TextLabel top = Label("top", 2), first = Label("first", 0), second = Label("second", 0), gone = Label("gone", 0);
		GUIStaticSpriteWithAlpha faded = Make<GUIStaticSpriteWithAlpha>("Faded", s => { s.texture = Image("faded"); s.alpha = 0.3f; });
		gui.Add(top);
		gui.Add(faded);
		gui.Add(first);
		gui.Add(gone);
		gui.Add(second);
		// Destroyed after being added, and "gone" is absent from the expected list, so a destroyed
		// widget must be skipped, not drawn.
		Object.Destroy(gone.gameObject);
		Step(2);
		// Each draw record is named by its text, or by its texture name when it has no text, so
		// the sprite and the labels fit one list.
		Assert.Equal(new[] { "faded", "first", "second", "top" }, Host.Drawn.ConvertAll(d => d.text ?? d.texture));
		// The label drawn after the sprite with alpha 0.3 still has alpha 1, so the sprite's tint
		// must not carry over.
		Assert.Equal(1f, Drawn("first")[0].color.a);
		gui.Remove(first, 0);
		Step();
		Assert.Empty(Drawn("first"));
		// Centring 200 by 200 on a 1920 by 1200 screen gives (1920 - 200) / 2 = 860 and (1200 -
		// 200) / 2 = 500.
		Assert.Equal(new Rect(860, 500, 200, 200), GUIManager.GetCenterRectForDimension(200, 200));
	}

	[Fact]
	public void SpeechBubbleOnAWideScreenPointsWhereTheCameraShows() {
		Screen.SetResolution(1600, 800, true);
		GUIManager gui = Gui();
		// The camera sits 10 units back on z with the default rotation, looking along +z at the
		// origin, so PointTo(Vector3.zero) aims at the screen's centre.
		Make<Camera>("Camera", c => c.tag = "MainCamera").transform.position = new Vector3(0, 0, -10);
		SpeechBubble bubble = Make<SpeechBubble>("Bubble", b => {
			b.gameObject.AddComponent<AudioSource>();
			b.text = "Hi";
			b.style.border = new RectOffset(10, 10, 40, 40);
		});
		gui.Add(bubble);
		bubble.Pack();
		bubble.PointTo(Vector3.zero);
		Step();
		// The screen's centre, scaled by 2/3: the bottom edge on it, the left (10 + 20) before it.
		Rect drawn = Drawn("Hi")[0].rect;
		// With the centre at (800, 400), x = 800 - (10 + 20) * 2/3 = 780, and the height is the 40
		// + 40 vertical border scaled the same way, about 53.3.
		Assert.Equal(400, drawn.yMax, 3);
		Assert.Equal(780, drawn.x, 3);
		Assert.Equal(80 * 2f / 3, drawn.height, 3);
	}

	[Fact]
	public void TimedActionFiresEachDelayWhileActive() {
		TimedAction action = new TimedAction(1);
		// With a delay of 1, two half-second calls are needed: 0.5 is not ready, 1.0 is, and the
		// next 0.5 is not, so the count restarts after firing.
		Assert.False(action.Ready(0.5f));
		Assert.True(action.Ready(0.5f));
		Assert.False(action.Ready(0.5f));
		// Forcing currentTick to the delay makes a zero-length call fire, so Ready tests the
		// accumulated tick, not the step alone.
		action.currentTick = action.delay;
		Assert.True(action.Ready(0));
		action.Ready(0.5f);
		action.Reset(2);
		// Reset(2) clears the count as well as changing the delay: the 0.5 left from the call
		// above plus 1.5 would reach 2, yet 1.5 is not ready, while 1.5 + 0.5 is.
		Assert.False(action.Ready(1.5f));
		Assert.True(action.Ready(0.5f));
		action.Ready(1.5f);
		action.Refresh();
		// Without Refresh the leftover 1.5 plus 0.5 would reach the delay of 2 and fire; false
		// here shows Refresh clears the count.
		Assert.False(action.Ready(0.5f));
		action.active = false;
		// An inactive action does not fire, even for a step of 5, well past the delay of 2.
		Assert.False(action.Ready(5));
	}

	[Fact]
	public void EasingBerpSettlesOnEndAndBounceDiesOut() {
		Assert.Equal(2f, Easing.Berp(2, 10, 0));
		Assert.Equal(10f, Easing.Berp(2, 10, 1));
		Assert.Equal(0f, Easing.Bounce(0, 3));
		Assert.Equal(0f, Easing.Bounce(1, 3));
		float highest = 0, bounce = 0;
		// Sampled every 0.01 from 0 to just under 1: Berp must overshoot its end of 10 somewhere,
		// and Bounce must stay within 0 to 3 while rising above 1.
		for (float t = 0; t < 1; t += 0.01f) {
			highest = Mathf.Max(highest, Easing.Berp(2, 10, t));
			bounce = Mathf.Max(bounce, Easing.Bounce(t, 3));
			Assert.InRange(Easing.Bounce(t, 3), 0, 3);
		}
		Assert.True(highest > 10);
		Assert.True(bounce > 1);
	}

	[Fact]
	public void AnimatorSendsOnAnimationEndOnceAndHoldsWhilePaused() {
		GUIStaticSpriteWithAlpha sprite = Make<GUIStaticSpriteWithAlpha>("Decor");
		GUIAlphaAnimator animator = sprite.gameObject.AddComponent<GUIAlphaAnimator>();
		animator.startAlpha = 1;
		animator.LerpAlpha();
		Step(2, 0.5f);
		// The first fade runs a full second with nothing on the object to take OnAnimationEnd, and
		// Host.Log must still be empty.
		Assert.Empty(Host.Log);
		EndCounter counter = sprite.gameObject.AddComponent<EndCounter>();
		Timer.pause = true;
		animator.LerpAlpha();
		Step(2, 0.5f);
		// With Timer.pause set, two half-second steps leave alpha at its start of 1.
		Assert.Equal(1f, sprite.alpha);
		Timer.pause = false;
		Step(3, 0.5f);
		// Once unpaused, three more half-second steps are allowed for the fade to finish; it must
		// end at alpha 0 with exactly one end message.
		Assert.Equal(1, counter.ends);
		Assert.Equal(0f, sprite.alpha);
	}

	[Fact]
	public void CustomCursorKeepsOneInstanceAndHoldsSpecial() {
		Gui();
		CustomCursor first = Make<CustomCursor>("Cursor", c => c.images = new[] { Image("up"), Image("down"), Image("special") });
		CustomCursor second = Make<CustomCursor>("Cursor", c => c.images = new[] { Image("up"), Image("down"), Image("special") });
		first.state = CustomCursor.State.Special;
		Host.MouseButton(0, true);
		Step(3);
		// A destroyed object tests false: the second cursor made while the first exists is gone
		// after three frames.
		Assert.False(second);
		// With button 0 held, the drawn image stays "special" rather than "down", and only that
		// one draw happens.
		Assert.Equal("special", Host.Drawn.Find(d => d.texture != null).texture);
		Assert.Single(Host.Drawn);
	}
}
