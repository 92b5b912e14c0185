using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The jobs over a running level, run from the program's start: the pause menu (14), the save-me prompt when out
/// of lives (15) and the worn swag on the player, the tombstone and the checkpoint flag (17).
/// </summary>
public class PauseJobTests : EngineTest
{
	/// <summary>The HUD's clock ("mm:ss.ff") in seconds.</summary>
	static float Clock(ViewGameRunning hud)
	{
		string[] parts = hud.timerText.text.Split(':');
		return int.Parse(parts[0]) * 60 + float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
	}

	[Fact]
	public void PauseFreezesTheWorldClockAndMusicAndResumesRestartsOrLeavesForTheStoreAndLevelSelect()
	{
		Content content = new Content();
		LevelContent level = new LevelContent(content);
		level.Play();
		ViewGameRunning hud = Object.FindObjectOfType<ViewGameRunning>();
		ViewManager views = hud.GetComponentInParent<ViewManager>();
		ViewGamePause pause = views.GetView<ViewGamePause>();
		PlayerController player = Object.FindObjectOfType<PlayerController>();
		AudioSource music = content.root.session.musicPlayer.mainMusic;

		// Running right, the Command key (Escape) pauses: the player stops, the clock and the music stand still.
		EngineHost.SetKey(KeyCode.RightArrow, true);
		Content.Frames(30);
		Content.Press(KeyCode.Escape);
		content.Reach<StateGamePause>();
		Content.Frames(2);
		Assert.Equal(View.State.SHOWING, pause.state);
		Assert.Equal("Level 1", pause.levelTitle.text);
		float x = player.transform.position.x, clock = Clock(hud), played = music.time;
		Assert.True(x > LevelContent.startAt.x + 1f);
		Content.Frames(120);
		Assert.Equal(x, player.transform.position.x);
		Assert.False(music.isPlaying);
		Assert.Equal(played, music.time);

		// Resume: the run goes on from there, the clock from where it stopped, the music plays.
		Content.Tap(pause.buttonResume);
		content.Reach<StateGameRunning>();
		Content.Frames(2);
		Assert.True(music.isPlaying);
		Assert.InRange(Clock(hud), clock, clock + 0.5f);
		Content.Frames(10);
		Assert.True(player.transform.position.x > x);

		// The pause button; restart puts the player back at the start with the clock from zero.
		EngineHost.SetKey(KeyCode.RightArrow, false);
		Content.Tap(hud.buttonPause);
		content.Reach<StateGamePause>();
		Content.Frames(2);
		Content.Tap(pause.buttonRestart);
		content.Reach<StateGameReset>();
		content.Reach<StateGameRunning>();
		Content.Frames(2);
		Assert.Equal(LevelContent.startAt.x, player.transform.position.x, 2);
		Assert.InRange(Clock(hud), 0f, 0.5f);

		// The store from the pause, and its exit back to the pause with the world still frozen; then level select.
		// (The store's gold text wakes in the scene as it loads: the stand-in wakes the manager, which hides it, first.)
		Content.Press(KeyCode.Escape);
		content.Reach<StateGamePause>();
		Content.Frames(2);
		Content.Tap(pause.buttonSwagStore);
		content.Reach<StateSwagStore>();
		Content.Frames(30);
		Content.Tap(views.GetView<ViewSwagStore>().buttonExit);
		content.Reach<StateGamePause>();
		Content.Frames(2);
		Assert.Equal(View.State.SHOWING, pause.state);
		Assert.False(music.isPlaying);
		Content.Tap(pause.buttonLevelSelect);
		content.Reach<StateLevelSelect>();
	}

	/// <summary>Runs right from where the player stands until the save-me prompt shows (the player dies on the spikes).</summary>
	static StateGameAskSaveMe RunOutOfLives(Content content)
	{
		EngineHost.SetKey(KeyCode.RightArrow, true);
		StateGameAskSaveMe ask = content.Reach<StateGameAskSaveMe>(1800);
		EngineHost.SetKey(KeyCode.RightArrow, false);
		Content.Frames(30);
		return ask;
	}

	static int Gold
	{
		get { return (int)Unibiller.GetCurrencyBalance(UnibillUtility.CURRENCY_GOLD); }
	}

	[Fact]
	public void OutOfLivesPastACheckpointTheSaveMePromptSellsAContinueForGoldOffersLivesAndATweetOrGivesUp()
	{
		Content content = new Content();
		content.design.baseLives = 1;
		content.design.costRefillLivesPS4 = 30000;
		LevelContent level = new LevelContent(content);
		level.Play();
		EngineHost.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
		ViewGameRunning hud = Object.FindObjectOfType<ViewGameRunning>();
		ViewManager views = hud.GetComponentInParent<ViewManager>();
		ViewGameAskSaveMe ask = views.GetView<ViewGameAskSaveMe>();
		PlayerController player = Object.FindObjectOfType<PlayerController>();

		// Past the checkpoint, two deaths on the spikes use up the one life: the prompt shows the price of a continue.
		RunOutOfLives(content);
		Assert.Equal(View.State.SHOWING, ask.state);
		Assert.Equal("30000", ask.textRefillCost.text);
		Assert.Equal("00", hud.livesText.text);

		// Yes pays the gold: the level goes on from the checkpoint with the lives refilled.
		Content.Tap(ask.buttonYes);
		content.Reach<StateGameRunning>();
		Assert.Equal(20000, Gold);
		Assert.Equal(LevelContent.checkpointAt.x, player.transform.position.x, 2);

		// Out of lives again with too little gold: Yes opens the gold store, whose back returns to the prompt.
		RunOutOfLives(content);
		Content.Tap(ask.buttonYes);
		content.Reach<StateAskBuyGold>();
		Assert.Equal(20000, Gold);
		Content.Frames(30);
		Content.Tap(views.GetView<ViewAskBuyGold>().buttonBack);
		content.Reach<StateGameAskSaveMe>();
		Content.Frames(30);

		// The lives store: billing leaves the tier unpaid, back returns to the prompt.
		Content.Tap(ask.buttonStore);
		content.Reach<StateAskBuyLives>();
		Content.Frames(30);
		Content.Tap(views.GetView<ViewAskBuyLives>().buttonBuy);
		content.Reach<StateStoreTryBuy>();
		content.Reach<StateAskBuyLives>();
		Content.Frames(60);
		Assert.Equal(0, UnibillUtility.OwnedLifeTiers());
		Content.Tap(views.GetView<ViewAskBuyLives>().buttonBack);
		content.Reach<StateGameAskSaveMe>();
		Content.Frames(30);
		Assert.Equal(View.State.SHOWING, ask.state);

		// A tweet for a life: the wait for Twitter, which never logs in here, gives up and returns to the prompt.
		Content.Tap(ask.buttonTwitterPackSmall);
		content.Reach<StateTweetingPre>();
		Content.Frames(2);
		Assert.Equal(View.State.SHOWING, views.GetView<ViewWaitingForTwitter>().state);
		content.Reach<StateGameAskSaveMe>(900);
		Content.Frames(30);

		// No gives up: the level starts again from the start with full lives, the gold kept.
		Content.Tap(ask.buttonNo);
		content.Reach<StateGameReset>();
		content.Reach<StateGameRunning>();
		Assert.Equal(LevelContent.startAt.x, player.transform.position.x, 2);
		Assert.Equal("01", hud.livesText.text);
		Assert.Equal(20000, Gold);
	}

	static readonly string[] slots = { "hat", "torso", "hand", "leg", "shoe", "special", "tombstone", "checkpoint" };

	/// <summary>The inventory's slot of a category holding its default item and the given items.</summary>
	static SwagItemDefault Slot(Content content, SwagItem.Category category, params SwagItem[] items)
	{
		SwagItemDefault none = ScriptableObject.CreateInstance<SwagItemDefault>();
		none.name = "Default" + category;
		none.category = category;
		foreach (SwagItem item in items)
			item.category = category;
		object slot = typeof(SwagInventory).GetField(slots[(int)category], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(content.swag);
		Build.Set(slot, "defaultItem", none);
		List<SwagItem> all = new List<SwagItem> { none };
		all.AddRange(items);
		Build.Set(slot, "items", all.ToArray());
		return none;
	}

	static SwagItem Item(string name)
	{
		SwagItem item = ScriptableObject.CreateInstance<SwagItem>();
		item.name = name;
		return item;
	}

	/// <summary>A sprite drawn while the item is worn (SwagPlayerApperance), under an inactive holder until the scene wakes.</summary>
	static MeshRenderer Looks(Content content, Transform holder, SwagItem item)
	{
		MeshRenderer sprite = new GameObject(item.name + "Sprite").AddComponent<MeshRenderer>();
		sprite.transform.SetParent(holder, false);
		SwagPlayerApperance looks = sprite.gameObject.AddComponent<SwagPlayerApperance>();
		looks.listenTo = item;
		looks.swagInventory = content.swag;
		Build.Set(looks, "sprites", new Renderer[] { sprite });
		return sprite;
	}

	/// <summary>The particle effect of a SwagChangeEffect (player, tombstone or checkpoint) under the holder.</summary>
	static ParticleSystem Effect<T>(Content content, Transform holder) where T : SwagChangeEffect
	{
		T effect = Build.Make<T>(typeof(T).Name, holder);
		Build.Set(effect, "inventory", content.swag);
		return effect.GetComponent<ParticleSystem>();
	}

	static Transform Holder(Transform parent)
	{
		GameObject go = new GameObject("Swag");
		go.SetActive(false);
		go.transform.SetParent(parent, false);
		return go.transform;
	}

	[Fact]
	public void SwagEquippedInTheStoreDuringALevelIsWornByThePlayerTheCheckpointFlagAndTheTombstone()
	{
		// A previous run bought a Cap, a Cross tombstone and a Banner flag, and wears the defaults.
		PlayerPrefs.SetString("swag", "{\"swag\":{\"Cap\":\"bought\",\"Cross\":\"bought\",\"Banner\":\"bought\"}}");
		Content content = new Content();
		SwagItem cap = Item("Cap"), cross = Item("Cross"), banner = Item("Banner");
		SwagItemDefault noHat = Slot(content, SwagItem.Category.HAT, cap);
		Slot(content, SwagItem.Category.TOMBSTONE, cross);
		SwagItemDefault noFlag = Slot(content, SwagItem.Category.CHECKPOINT, banner);
		// The Cross's parts, an asset outside the scene: a stone worn on the root of the tombstone's rig.
		GameObject crossParts = new GameObject("CrossParts");
		crossParts.transform.SetParent(Holder(null), false);
		SwagItemPart crossStone = Build.Make<SwagItemPart>("CrossStone", crossParts.transform);
		crossStone.gameObject.AddComponent<MeshRenderer>();
		crossStone.joint = SwagJoint.Joint.ROOT;
		cross.partCollection = crossParts.AddComponent<SwagItemPartCollection>();

		// The game's scene: the player's outfit, the tombstones' rig and their listener, the change effects.
		MeshRenderer capSprite = null, noHatSprite = null, bannerSprite = null, noFlagSprite = null;
		ParticleSystem playerPoof = null, tombstonePoof = null, flagPoof = null;
		content.gameScene = game =>
		{
			Transform swag = Holder(game.GetComponentInChildren<PlayerController>(true).transform);
			capSprite = Looks(content, swag, cap);
			noHatSprite = Looks(content, swag, noHat);
			playerPoof = Effect<SwagChangeEffectPlayer>(content, swag);
			tombstonePoof = Effect<SwagChangeEffectTombstone>(content, swag);
			Build.Make<SwagRigSimple>("Rig", game.poolTombstone.prefab.transform);
			SwagTombstoneChangeListener listener = Build.Make<SwagTombstoneChangeListener>("TombstoneSwag", swag);
			Build.Set(listener, "inventory", content.swag);
			Build.Set(listener, "pool", game.poolTombstone);
			swag.gameObject.SetActive(true);
		};
		LevelContent level = new LevelContent(content);
		level.extras = scene =>
		{
			Transform swag = Holder(level.checkpoint.transform);
			bannerSprite = Looks(content, swag, banner);
			noFlagSprite = Looks(content, swag, noFlag);
			flagPoof = Effect<SwagChangeEffectCheckpoint>(content, swag);
			swag.gameObject.SetActive(true);
		};
		level.Play();
		ViewManager views = Object.FindObjectOfType<ViewGameRunning>().GetComponentInParent<ViewManager>();
		Assert.False(capSprite.enabled);
		Assert.True(noHatSprite.enabled);
		Assert.False(bannerSprite.enabled);
		Assert.True(noFlagSprite.enabled);

		// In the store from the pause menu, a tap on each bought item puts it on.
		ViewSwagStore store = content.StoreButtons(views.GetView<ViewSwagStore>());
		Content.Press(KeyCode.Escape);
		content.Reach<StateGamePause>();
		Content.Frames(2);
		Content.Tap(views.GetView<ViewGamePause>().buttonSwagStore);
		content.Reach<StateSwagStore>();
		Content.Frames(60);
		foreach (SwagStoreItemButton button in store.swagButtons)
			Content.Tap(button);
		Assert.True(playerPoof.isPlaying);
		Assert.True(tombstonePoof.isPlaying);
		Assert.True(flagPoof.isPlaying);
		Content.Tap(store.buttonExit);
		content.Reach<StateGamePause>();
		Content.Frames(2);
		Content.Tap(views.GetView<ViewGamePause>().buttonResume);
		content.Reach<StateGameRunning>();

		// The player wears the Cap, the checkpoint flies the Banner.
		Assert.True(capSprite.enabled);
		Assert.False(noHatSprite.enabled);
		Assert.True(bannerSprite.enabled);
		Assert.False(noFlagSprite.enabled);

		// Dying on the spikes leaves a tombstone wearing the Cross on its rig.
		EngineHost.SetKey(KeyCode.RightArrow, true);
		content.Reach<StateGameReset>();
		Tombstone tombstone = Object.FindObjectOfType<Tombstone>();
		Assert.NotNull(tombstone);
		Transform stone = tombstone.GetComponentInChildren<SwagRigSimple>(true).root.transform.Find("CrossStone");
		Assert.NotNull(stone);
		Assert.True(stone.gameObject.activeInHierarchy);
	}

}
