/*
 * Tests the swag store's rules: tagging rewards for unlocking, discounted prices, bought lives and
 * flags tiers, and putting an item's parts on a player rig. The constructor gives every slot a
 * zero-cost default item. Stock queues further items per category. Session writes those lists into
 * the inventory's private slots and runs the boot load, so every Stock call must come before
 * Session. Tests that leave the catalogue empty, or use only prices and tiers, skip Session.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The swag store and the purchases: which rewards are tagged for unlocking, the discount price,
/// the bought lives and flags tiers and equipped parts on the rig (buying and revealing are the store job's, in StoreJobTests).
/// </summary>
public class StorePartsTests : EngineTest
{
	/// <summary>
	/// Each index is cast to SwagItem.Category, so this order must match the enum's order;
	/// otherwise defaults and stock land in another category's slot.
	/// </summary>
	static readonly string[] slots = { "hat", "torso", "hand", "leg", "shoe", "special", "tombstone", "checkpoint" };

	SwagInventory inventory;
	/// <summary>
	/// Index 0 of each list is always that slot's default item; Stock appends after it.
	/// </summary>
	List<SwagItem>[] items = new List<SwagItem>[slots.Length];

	public StorePartsTests()
	{
		inventory = ScriptableObject.CreateInstance<SwagInventory>();
		for (int i = 0; i < slots.Length; i++)
		{
			SwagItemDefault none = Item<SwagItemDefault>("Default" + (SwagItem.Category)i, (SwagItem.Category)i, 0);
			items[i] = new List<SwagItem> { none };
			// The slots are private fields, read by reflection using the names in slots; a renamed
			// field makes GetField return null and the constructor fail.
			object slot = typeof(SwagInventory).GetField(slots[i], BindingFlags.Instance | BindingFlags.NonPublic).GetValue(inventory);
			Build.Set(slot, "defaultItem", none);
		}
	}

	T Item<T>(string name, SwagItem.Category category, int cost) where T : SwagItem
	{
		T item = ScriptableObject.CreateInstance<T>();
		item.name = name;
		item.category = category;
		item.cost = cost;
		return item;
	}

	/// <summary>A store item in the inventory asset's slot of its category.</summary>
	SwagItem Stock(string name, SwagItem.Category category, int cost)
	{
		SwagItem item = Item<SwagItem>(name, category, cost);
		// This only appends to the pending list; the inventory sees it once Session copies the
		// lists.
		items[(int)category].Add(item);
		return item;
	}

	/// <summary>A session over the global module holding the inventory, loaded as the boot loads it.</summary>
	void Session()
	{
		for (int i = 0; i < slots.Length; i++)
		{
			object slot = typeof(SwagInventory).GetField(slots[i], BindingFlags.Instance | BindingFlags.NonPublic).GetValue(inventory);
			Build.Set(slot, "items", items[i].ToArray());
		}
		ModuleGlobal global = ScriptableObject.CreateInstance<ModuleGlobal>();
		global.database.attributes.Add(inventory);
		EngineHost.RegisterResource(ModuleGlobal.MODULE_NAME, global);
		// An empty level order is passed, so the load covers the inventory and saved state, not
		// any levels.
		new ApplicationSession().InitialLoad(new List<GameDesign.LevelOrderObject>());
	}

	[Fact]
	public void ARewardSavedLockedStaysLockedAndIsTaggedForUnlockingABoughtOneStaysBought()
	{
		SwagItem boots = Stock("Boots", SwagItem.Category.SHOE, 300);
		SwagItem sold = Stock("Sold", SwagItem.Category.SHOE, 300);
		// An earlier run saved the Boots locked.
		PlayerPrefs.SetString("swag", "{\"swag\":{\"Boots\":\"locked\"}}");
		Session();
		sold.Buy();

		boots.TagForUnlocking();
		sold.TagForUnlocking();
		// Only Boots is waiting: tagging turned the saved-locked reward into an unlock, while the
		// bought item kept its state.
		Assert.Equal(new[] { boots }, inventory.GetAll(SwagItem.Availability.WAITING_FOR_UNLOCK));
		Assert.Equal(SwagItem.Availability.BOUGHT, sold.availability);
	}

	[Fact]
	public void TheDiscountItemsCostLessAndTheOthersFullPrice()
	{
		SwagItem cape = Stock("Cape", SwagItem.Category.TORSO, 150);
		SwagItem vest = Stock("Vest", SwagItem.Category.TORSO, 150);
		inventory.goldFrameDiscountMultiplier = 0.5f;
		inventory.silverFrameDiscountMultiplier = 0.8f;

		inventory.currentDiscountItem = cape;
		// Cape is the current discount item: 150 × 0.5 = 75.
		Assert.Equal(75, inventory.GetCost(cape));
		Assert.Equal(150, inventory.GetCost(vest));
		Assert.Equal(150, inventory.GetNoSaleCost(cape));

		inventory.currentAdDiscountItem = cape;
		// Being the ad discount item as well takes 75 × 0.8 = 60, so the two multipliers stack.
		Assert.Equal(60, inventory.GetCost(cape));

		inventory.currentDiscountItem = null;
		inventory.currentAdDiscountItem = null;
		Assert.Equal(150, inventory.GetCost(cape));
	}

	[Fact]
	public void OwnedLivesAndFlagsTiersGiveTheMaximaAndTheNextTier()
	{
		Content.Catalogue();
		GameDesign design = ScriptableObject.CreateInstance<GameDesign>();
		design.baseLives = 3;
		design.livesPerBoughtTier = 2;
		design.flagsForTier = new[] { 1, 3 };

		// No tiers are owned yet, so max lives is baseLives (3) and the next tier adds
		// livesPerBoughtTier: 5.
		Assert.Equal(3, design.GetMaxLives());
		Assert.Equal(5, design.GetMaxLivesNextTier());
		Assert.Equal(UnibillUtility.INCREASE_LIVES_TIER_1, UnibillUtility.GetNextLivesTier().Id);
		// flagsForTier[0] gives 1 flag with no tier owned, and the next tier would give 3.
		Assert.Equal(1, design.GetMaxFlags());
		Assert.Equal(3, design.GetMaxFlagsNextTier());

		Unibiller.SetPurchaseCount(UnibillUtility.INCREASE_LIVES_TIER_1, 1);
		Unibiller.SetPurchaseCount(UnibillUtility.INCREASE_LIVES_TIER_2, 2);
		// Tier 2's count of 2 still adds only 2 lives: 3 + 2 owned tiers × 2 = 7, not 9.
		Assert.Equal(7, design.GetMaxLives());
		Assert.Equal(9, design.GetMaxLivesNextTier());
		Assert.Equal(UnibillUtility.INCREASE_LIVES_TIER_3, UnibillUtility.GetNextLivesTier().Id);

		Unibiller.SetPurchaseCount(UnibillUtility.INCREASE_LIVES_TIER_3, 1);
		Unibiller.SetPurchaseCount(UnibillUtility.INCREASE_LIVES_TIER_4, 1);
		Unibiller.SetPurchaseCount(UnibillUtility.INCREASE_LIVES_TIER_5, 1);
		Unibiller.SetPurchaseCount(UnibillUtility.INCREASE_FLAGS_TIER_1, 1);
		// All five lives tiers owned: 3 + 5 × 2 = 13. There is no next tier, so the next-tier
		// maximum equals the current one.
		Assert.Equal(13, design.GetMaxLives());
		Assert.Equal(13, design.GetMaxLivesNextTier());
		Assert.Null(UnibillUtility.GetNextLivesTier());
		// Flags tier 1 reaches the last flagsForTier entry, 3, so there is nothing beyond it.
		Assert.Equal(3, design.GetMaxFlags());
		Assert.Equal(3, design.GetMaxFlagsNextTier());
		Assert.Null(UnibillUtility.GetNextFlagsTier());
	}

	[Fact]
	public void EquippingPutsTheItemsPartsOnTheRigsJointsAndUnequippingTakesThemOff()
	{
		GameObject player = new GameObject("Player");
		// Kept inactive until the rig, parts and equipper are wired, so their components don't
		// start on a half-built player.
		player.SetActive(false);
		player.layer = 9;
		SwagRigPlayer rig = (SwagRigPlayer)Build.Part(player, typeof(SwagRigPlayer), 0);
		rig.disconnected = new GameObject("Disconnected").AddComponent<SwagJoint>();

		GameObject parts = new GameObject("CapParts");
		SwagItemPart brim = Build.Make<SwagItemPart>("Brim", parts.transform);
		brim.joint = SwagJoint.Joint.HEAD;
		brim.transform.localPosition = new Vector3(0f, 0.5f, 0f);
		brim.gameObject.AddComponent<SwagItemApplierCopyRigLayer>();
		SwagItemPart feather = Build.Make<SwagItemPart>("Feather", parts.transform);
		feather.joint = SwagJoint.Joint.RIGHT_HAND;
		parts.AddComponent<SwagItemPartCollection>();

		SwagItem cap = Stock("Cap", SwagItem.Category.HAT, 100);
		cap.partCollection = parts.GetComponent<SwagItemPartCollection>();
		SwagEquipper equipper = Build.Make<SwagEquipper>("CapEquipper", player.transform);
		equipper.rig = rig;
		equipper.listenTo = cap;
		equipper.swagInventory = inventory;
		// Activated before AddPreviewListeners and Session, so the equipper is live when the buy
		// fires.
		player.SetActive(true);
		equipper.AddPreviewListeners();
		Session();

		inventory.Buy(cap);
		Transform onHead = rig.head.transform.Find("Brim");
		Assert.NotNull(onHead);
		// The brim keeps its authored local offset and takes the rig's layer (9).
		Assert.Equal(new Vector3(0f, 0.5f, 0f), onHead.localPosition);
		Assert.Equal(9, onHead.gameObject.layer);
		Assert.NotNull(rig.rightHand.transform.Find("Feather"));
		// The collection is still unparented with both children, so the rig got copies, not the
		// authored parts.
		Assert.Null(parts.transform.parent);
		Assert.Equal(2, parts.transform.childCount);

		inventory.Unequip(SwagItem.Category.HAT);
		// A step is needed before the check because the removal lands only after the engine steps.
		EngineHost.Step();
		// Unity's == reports a destroyed object as null, which Assert.Null on the reference would
		// not see.
		Assert.True(rig.head.transform.Find("Brim") == null);
		Assert.True(rig.rightHand.transform.Find("Feather") == null);
		// Hiding and showing an item that is off changes nothing.
		cap.Hide();
		cap.Show();
		Assert.True(rig.head.transform.Find("Brim") == null);
	}

	[Fact]
	public void AnItemWornOverTheDefaultsInASlotWithoutADefaultSynchs()
	{
		// The special slot is left without a default to test synching when there is none.
		Build.Set(typeof(SwagInventory).GetField("special", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(inventory), "defaultItem", null);
		SwagItem cape = Stock("Cape", SwagItem.Category.SPECIAL, 100);
		cape.includeDefaultItemsSprites = true;
		Session();
		inventory.Buy(cape);
		GameObject go = new GameObject("CapeSprite");
		go.SetActive(false);
		SwagPlayerApperance looks = go.AddComponent<SwagPlayerApperance>();
		MeshRenderer sprite = go.AddComponent<MeshRenderer>();
		sprite.enabled = false;
		looks.listenTo = cape;
		looks.swagInventory = inventory;
		Build.Set(looks, "sprites", new Renderer[] { sprite });
		go.SetActive(true);

		looks.Synch();
		// Synch turned on the sprite even though the special slot has no default item.
		Assert.True(sprite.enabled);
	}
}
