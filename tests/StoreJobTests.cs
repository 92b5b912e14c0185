using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The store jobs run from the program's start: the swag store (16), the gold, lives and flags purchases that the
/// billing stand-in answers unpaid (18-20) and the first-run bonus gold (30).
/// </summary>
public class StoreJobTests : EngineTest
{
	static readonly string[] slots = { "hat", "torso", "hand", "leg", "shoe", "special", "tombstone", "checkpoint" };

	/// <summary>
	/// The content with a swag inventory whose slots hold a default item each, two hats (Cap 100 gold, Crown 60000
	/// gold) and Boots (300 gold).
	/// </summary>
	static Content Shop()
	{
		Content content = new Content();
		for (int i = 0; i < slots.Length; i++)
		{
			SwagItem.Category category = (SwagItem.Category)i;
			SwagItemDefault none = Item<SwagItemDefault>("Default" + category, category, 0);
			SwagItem[] items = { none };
			if (category == SwagItem.Category.HAT)
				items = new[] { none, Item<SwagItem>("Cap", category, 100), Item<SwagItem>("Crown", category, 60000) };
			else if (category == SwagItem.Category.SHOE)
				items = new[] { none, Item<SwagItem>("Boots", category, 300) };
			object slot = typeof(SwagInventory).GetField(slots[i], BindingFlags.Instance | BindingFlags.NonPublic).GetValue(content.swag);
			Build.Set(slot, "defaultItem", none);
			Build.Set(slot, "items", items);
		}
		return content;
	}

	static T Item<T>(string name, SwagItem.Category category, int cost) where T : SwagItem
	{
		T item = ScriptableObject.CreateInstance<T>();
		item.name = name;
		item.category = category;
		item.cost = cost;
		return item;
	}

	static SwagItem Find(Content content, string name)
	{
		return Array.Find(content.swag.GetAllItems(), x => x.name == name);
	}

	/// <summary>The store view with a button for each of the items that are not defaults on its strip, 4 apart.</summary>
	static ViewSwagStore StoreView(Content content)
	{
		ViewSwagStore view = Object.FindObjectOfType<ViewHome>().GetComponentInParent<ViewManager>().GetView<ViewSwagStore>();
		content.StoreButtons(view);
		// The scene's swipe settings for a strip of buttons 4 apart, and a background behind it, wide and below the buttons.
		view.swipeInitialJumpStrenght = view.swipeTapStrenght = 1f;
		view.swipeWarmupDeadzone = 0.5f;
		view.buttonBackground.transform.localPosition = new Vector3(0f, -3f, 0f);
		view.buttonBackground.GetComponent<BoxCollider>().size = new Vector3(40f, 1f, 1f);
		return view;
	}

	static int Gold
	{
		get { return (int)Unibiller.GetCurrencyBalance(UnibillUtility.CURRENCY_GOLD); }
	}

	static SwagStoreItemButton ButtonOf(ViewSwagStore view, SwagItem item)
	{
		return Array.Find(view.swagButtons, b => b.item == item);
	}

	/// <summary>A finger down on the target, moved right by steps of one world unit a frame, still for a frame, then lifted.</summary>
	static void Drag(Component target, int steps)
	{
		Camera camera = target.GetComponentInParent<Camera>();
		Vector3 at = target.transform.position;
		for (int i = 0; i <= steps; i++)
		{
			EngineHost.SetMouse(camera.WorldToScreenPoint(at + new Vector3(i, 0f, 0f)), true);
			Content.Frames(1);
		}
		Content.Frames(1);
		EngineHost.SetMouse(camera.WorldToScreenPoint(at + new Vector3(steps, 0f, 0f)), false);
		Content.Frames(1);
	}

	/// <summary>
	/// The views of the menus, with the info message's keys as the scene sets them, and billing reachable (the
	/// stand-in answers every purchase unpaid).
	/// </summary>
	static ViewManager Views()
	{
		ViewManager views = Array.Find(Object.FindObjectsOfType<ViewManager>(), m => m.GetView<ViewInfoMessage>() != null);
		views.GetView<ViewInfoMessage>().keyConnecting = "Connecting";
		EngineHost.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
		return views;
	}

	/// <summary>
	/// Taps the screen's buy button: billing is asked while the connecting message shows, the failure takes the
	/// message away and the screen comes back as a new state of its type.
	/// </summary>
	static void BuyUnpaid<T>(Content content, ViewManager views, Component buy) where T : class
	{
		object before = content.State;
		Content.Tap(buy);
		for (int i = 0; i < 600 && (content.State == before || !(content.State is T)); i++)
			Content.Frames(1);
		Assert.IsType<T>(content.State);
		Assert.NotSame(before, content.State);
		Content.Frames(60);
		Assert.Equal("Connecting", views.GetView<ViewInfoMessage>().textMessage.key);
		Assert.Equal(View.State.HIDING, views.GetView<ViewInfoMessage>().state);
	}

	[Fact]
	public void TheSwagStoreRevealsBrowsesPreviewsSellsForGoldEquipsAndKeepsItForTheNextRun()
	{
		// A level's result left Boots waiting to be revealed in the store.
		PlayerPrefs.SetString("swag", "{\"swag\":{\"Boots\":\"waitingForUnlock\"}}");
		Content content = Shop();
		// The Cap's button leaves out the second sale badge, as a button may.
		content.storeButton = go => { if (go.name == "Cap") go.transform.Find("StateSale2").name = "NoSale2"; };
		content.Home();
		ViewSwagStore view = StoreView(content);
		SwagItem cap = Find(content, "Cap"), crown = Find(content, "Crown"), boots = Find(content, "Boots");
		Assert.Equal(SwagItem.Availability.WAITING_FOR_UNLOCK, boots.availability);

		// The store opens on the queued unlock: the strip slides to Boots (x 8) and reveals it.
		Content.Tap(Object.FindObjectOfType<ViewHome>().buttonSwagStore);
		content.Reach<StateSwagStore>();
		Content.Frames(2);
		Assert.Equal("50000", view.tickingCurrentGold.text.text);
		Transform strip = view.transform.Find("ItemStrip");
		for (int i = 0; i < 300 && view.arrowsDissabled; i++)
			Content.Frames(1);
		Assert.Equal(SwagItem.Availability.UNLOCKED_NOT_BOUGHT, boots.availability);
		Assert.Equal(-8f, strip.localPosition.x);

		// Browsing: a tab key, an arrow, a finger swipe over the background.
		Content.Press(KeyCode.Q);
		Assert.Equal(-6f, strip.localPosition.x);
		Content.Tap(view.buttonRight);
		Assert.Equal(-8f, strip.localPosition.x);
		Drag(view.buttonBackground, 4);
		Assert.Equal(-4f, strip.localPosition.x, 3);

		// Preview and buy the Cap: the gold goes down and the Cap is worn; a tap takes it off and puts it on again.
		Content.Tap(ButtonOf(view, cap));
		Assert.Equal(SwagItem.EquipState.PREVIEW, cap.equipState);
		Content.Tap(view.buttonBuy);
		Assert.Equal(49900, Gold);
		Assert.Equal(SwagItem.Availability.BOUGHT, cap.availability);
		Assert.Equal("Cap", content.swag.CurrentItemInSlot(SwagItem.Category.HAT));
		Content.Tap(ButtonOf(view, cap));
		Assert.Equal("DefaultHAT", content.swag.CurrentItemInSlot(SwagItem.Category.HAT));
		Content.Tap(ButtonOf(view, cap));
		Assert.Equal("Cap", content.swag.CurrentItemInSlot(SwagItem.Category.HAT));

		// The Crown costs more than the gold owned: the buy is refused and the gold store opens; back is the store.
		Content.Tap(ButtonOf(view, crown));
		Content.Tap(view.buttonBuy);
		content.Reach<StateAskBuyGold>();
		Assert.Equal(49900, Gold);
		Assert.Equal(SwagItem.Availability.UNLOCKED_NOT_BOUGHT, crown.availability);
		Content.Frames(2);
		Content.Tap(Object.FindObjectOfType<ViewAskBuyGold>().buttonBack);
		content.Reach<StateSwagStore>();
		Content.Frames(2);
		Assert.Equal("49900", view.tickingCurrentGold.text.text);

		// The exit goes back home; the next run of the program finds what was bought, worn and revealed.
		Content.Tap(view.buttonExit);
		content.Reach<StateHome>();
		NewRun();
		content = Shop();
		content.Home();
		Assert.Equal(SwagItem.Availability.BOUGHT, Find(content, "Cap").availability);
		Assert.Equal("Cap", content.swag.CurrentItemInSlot(SwagItem.Category.HAT));
		Assert.Equal(SwagItem.Availability.UNLOCKED_NOT_BOUGHT, Find(content, "Boots").availability);
		Assert.Equal(49900, Gold);
	}

	[Fact]
	public void AGoldPackLeftUnpaidByBillingCreditsNothingAndTheGoldScreenReturnsToTheStore()
	{
		Content content = Shop();
		content.Home();
		ViewSwagStore store = StoreView(content);
		ViewManager views = Views();
		Content.Tap(Object.FindObjectOfType<ViewHome>().buttonSwagStore);
		content.Reach<StateSwagStore>();
		Content.Frames(30);

		Content.Tap(store.buttonGold);
		content.Reach<StateAskBuyGold>();
		Content.Frames(2);
		ViewAskBuyGold gold = views.GetView<ViewAskBuyGold>();
		Assert.Equal("50000", gold.textGoldOwned.text);
		Assert.Equal("10000", gold.textGoldStep1Amount.text);
		BuyUnpaid<StateAskBuyGold>(content, views, gold.buttonGoldStep1);
		Assert.Equal(50000, Gold);
		Assert.Equal("50000", gold.textGoldOwned.text);

		Content.Tap(gold.buttonBack);
		content.Reach<StateSwagStore>();
		Assert.Equal(View.State.SHOWING, store.state);
	}

	[Fact]
	public void ALivesTierLeftUnpaidByBillingAddsNoLivesAndTheLevelGoesOn()
	{
		Content content = Shop();
		content.design.livesPerBoughtTier = 2;
		LevelContent level = new LevelContent(content);
		level.Play();
		ViewManager views = Views();
		Content.Frames(2);

		Content.Tap(views.GetView<ViewGameRunning>().buttonLives);
		content.Reach<StateAskBuyLives>();
		Content.Frames(2);
		ViewAskBuyLives lives = views.GetView<ViewAskBuyLives>();
		Assert.Equal("3", lives.textLivesCurrent.text.text);
		Assert.Equal("+2", lives.textIncreaseNumber.text);
		BuyUnpaid<StateAskBuyLives>(content, views, lives.buttonBuy);
		Assert.Equal(0, UnibillUtility.OwnedLifeTiers());
		Assert.Equal(3, content.design.GetMaxLives());
		Assert.Equal("3", lives.textLivesCurrent.text.text);

		Content.Tap(lives.buttonBack);
		content.Reach<StateGameRunning>();
		Assert.Equal("03", views.GetView<ViewGameRunning>().livesText.text);
	}

	[Fact]
	public void AFlagsTierLeftUnpaidByBillingAddsNoFlagAndTheLevelGoesOn()
	{
		Content content = Shop();
		LevelContent level = new LevelContent(content);
		level.Play();
		ViewManager views = Views();
		Content.Frames(2);

		Content.Tap(views.GetView<ViewGameRunning>().buttonFlags);
		content.Reach<StateAskBuyFlags>();
		Content.Frames(2);
		ViewAskBuyFlags flags = views.GetView<ViewAskBuyFlags>();
		Assert.True(flags.groupBuyButton.activeSelf);
		BuyUnpaid<StateAskBuyFlags>(content, views, flags.buttonIncreaseMax);
		Assert.True(flags.groupBuyButton.activeSelf);
		Assert.Equal(0, UnibillUtility.OwnedFlagTiers());
		Assert.Equal(1, content.design.GetMaxFlags());

		Content.Tap(flags.buttonBack);
		content.Reach<StateGameRunning>();
		Assert.Equal("01", views.GetView<ViewGameRunning>().textFlagsMax.text);
	}

	[Fact]
	public void TheFirstRunGetsTheBonusGoldAndTheNextRunDoesNotGetItAgain()
	{
		Content content = Shop();
		content.Home();
		Assert.Equal(50000, Gold);

		// The player quits from home; the program is started again.
		Content.Tap(Object.FindObjectOfType<ViewHome>().buttonQuit);
		NewRun();
		content = Shop();
		content.Home();
		ViewSwagStore store = StoreView(content);
		Content.Tap(Object.FindObjectOfType<ViewHome>().buttonSwagStore);
		content.Reach<StateSwagStore>();
		Assert.Equal(50000, Gold);
		Assert.Equal("50000", store.tickingCurrentGold.text.text);
	}
}
