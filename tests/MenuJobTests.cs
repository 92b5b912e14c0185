using UnityEngine;
using Xunit;

/// <summary>The menu jobs, each run from the start (ApplicationRoot) on the content that Content registers.</summary>
public class MenuJobTests : EngineTest
{
	[Fact]
	public void StartRunsThroughSplashAndIntroToHomeAndAKeySkipsTheIntro()
	{
		Content content = new Content();
		content.Start();
		content.Reach<StateSplash>();
		content.Reach<StateIntroSequence>();
		Content.Frames(30);
		Assert.IsType<StateIntroSequence>(content.State);

		EngineHost.SetKey(KeyCode.Space, true);
		Content.Frames(1);
		EngineHost.SetKey(KeyCode.Space, false);
		content.Reach<StateHome>(5);
		Assert.Equal("x0", content.global.database.GetFirstAttribute<GameDesign>() != null ? Object.FindObjectOfType<ViewHome>().textDeathCounter.text : null);
	}
}
