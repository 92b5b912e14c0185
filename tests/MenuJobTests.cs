/*
 * Runs the whole start-up path through Content: the splash, then an intro that waits until a
 * single touch skips it to home, which shows with no saved deaths.
 */
using UnityEngine;
using Xunit;

/// <summary>The start job, run from ApplicationRoot on the content that Content registers.</summary>
public class MenuJobTests : EngineTest
{
	[Fact]
	public void StartRunsThroughSplashAndIntroToHomeAndAFingerSkipsTheIntro()
	{
		Content content = new Content();
		content.Start();
		content.Reach<StateSplash>();
		content.Reach<StateIntroSequence>();
		Content.Frames(30);
		Assert.IsType<StateIntroSequence>(content.State);

		// The touch begins for one frame and is then cleared; home must follow within a bound of
		// 5.
		EngineHost.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Began, position = new Vector2(100f, 100f) });
		Content.Frames(1);
		EngineHost.SetTouches();
		content.Reach<StateHome>(5);
		Content.Frames(2);
		ViewHome home = Object.FindObjectOfType<ViewHome>();
		Assert.Equal(View.State.SHOWING, home.state);
		Assert.Equal("x0", home.textDeathCounter.text);
	}
}
