/*
 * Stores player progress in Unity PlayerPrefs as JSON text, using one PlayerPrefs key for each
 * area: swag items and equipped slots, the tweet flag, total play time, deaths, the last seen max
 * index, per-level records, one-life challenge progress and the time-attack record. Each Save
 * method builds a fresh JSONNode, writes node.ToString() under its key, and calls PlayerPrefs.Save
 * unless delaySave is true. SaveAll sets that flag for every saver and flushes once at the end.
 * Each Load method parses the stored string, or "{}" when the key is absent, and writes the values
 * back into the ApplicationSession or the level objects; time and deaths go to the caller's
 * callbacks instead.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static GameDesign;
using JohJSON;

/// <summary>
/// User profile.
/// </summary>
public class UserProfile
{
    const int FREE_CONTINUES = 3;

    /// <summary>
    /// Strings used both as PlayerPrefs keys and as JSON property names. TIME and DEATHS are also
    /// property names inside each level's object, so renaming one changes both, and earlier saves
    /// would no longer be found.
    /// </summary>
    const string GOLD_DIMINISHING_RETURNS = "goldDiminishingReturns";
    const string SWAG = "swag";
    const string LOCKED = "locked";
    const string WAITING_FOR_UNLOCK = "waitingForUnlock";
    const string UNLOCKED_NOT_BOUGHT = "unlockedNotBought";
    const string BOUGHT = "bought";
    const string TIME = "time";
    const string DEATHS = "deaths";
    const string LAST_COMPLETED = "lastCompleted";
    const string YEAR = "year";
    const string MONTH = "month";
    const string DAY = "day";

    const string TWITTER = "twitter";
    const string BIRD = "bird";

    const string TOTAL_PLAY_TIME = "totalPlayTime";
    const string LEVELS = "levels";

    const string WATCH_MAX_INDEX = "watchMaxIndex";
    const string ONE_LIFE_CHALLENGE = "oneLifeChallenge";
    const string TIME_ATTACK = "timeAttack";
    const string INDEX = "index";


    public UserProfile() { }

    public IEnumerator WriteToMemory()
    {
        yield break;
    }

    /// <summary>
    /// Every saver is told to delay, so all eight areas are set with SetString first and written to
    /// disk by the single PlayerPrefs.Save below.
    /// </summary>
    public void SaveAll(ApplicationSession session, List<LevelOrderObject> levels)
    {
        SaveLevels(levels, true);
        SavePlayTime(session, true);
        SaveDeaths(session, true);
        SaveTweetData(session, true);
        SaveSwag(session, true);
        SaveMaxIndex(session, true);
        SaveOneLifeChallangeProgress(session, true);
        SaveTimeAttackRecord(session, true);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Each area loads from its own key. LoadLevels also chooses session.currentLevelName, while
    /// the stored play time and death count go to the two callbacks rather than into the session
    /// here.
    /// </summary>
    public void LoadAll(ApplicationSession session, List<LevelOrderObject> levels, Action<int> OnLoadTime, Action<int> OnLoadDeaths)
    {
        LoadMaxIndex(session);
        LoadSwag(session);
        LoadDeaths(session, OnLoadDeaths);
        LoadPlayTime(session, OnLoadTime);
        LoadLevels(session, levels);
		LoadTweetData(session);
		LoadOneLifeChallangeProgress(session);
        LoadTimeAttackRecord(session);
    }

   public void SaveSwag(ApplicationSession session, bool delaySave = false)
    {
        JSONNode node = new JSONNode();

        SwagItem[] items = session.swagInventory.GetAllItems();
        List<SwagItem> defaultItems = new List<SwagItem>();
        defaultItems.AddRange(session.swagInventory.GetDefaultItems());
        // Maps each item's availability to a stored string. A locked item that is among the
        // default items is stored as UNLOCKED_NOT_BOUGHT, not LOCKED. An availability outside the
        // four handled here stores an empty string.
        for (int i = 0; i < items.Length; i++)
        {
            string value = string.Empty;

            if (items[i].availability == SwagItem.Availability.LOCKED)
            {
                if (defaultItems.Contains(items[i]))
                {
                    value = UNLOCKED_NOT_BOUGHT;
                }
                else
                {
                    value = LOCKED;
                }
            }
            else if (items[i].availability == SwagItem.Availability.WAITING_FOR_UNLOCK)
            {
                value = WAITING_FOR_UNLOCK;
            }
            else if (items[i].availability == SwagItem.Availability.UNLOCKED_NOT_BOUGHT)
            {
                value = UNLOCKED_NOT_BOUGHT;
            }
            else if (items[i].availability == SwagItem.Availability.BOUGHT)
            {
                value = BOUGHT;
            }

            // Item entries share the SWAG object with the slot entries written below, which are
            // keyed by category name, so an item whose name equals a category name such as HAT
            // would be overwritten by that slot's entry.
            node[SWAG][items[i].name].asText = value;
        }

        // Stores, for each of the eight slots, the string CurrentItemInSlot returns; LoadSwag
        // hands the same string back to Equip for that slot.
        node[SWAG][SwagItem.Category.HAT.ToString()].asText = session.swagInventory.CurrentItemInSlot(SwagItem.Category.HAT);
        node[SWAG][SwagItem.Category.TORSO.ToString()].asText = session.swagInventory.CurrentItemInSlot(SwagItem.Category.TORSO);
        node[SWAG][SwagItem.Category.HAND.ToString()].asText = session.swagInventory.CurrentItemInSlot(SwagItem.Category.HAND);
        node[SWAG][SwagItem.Category.LEG.ToString()].asText = session.swagInventory.CurrentItemInSlot(SwagItem.Category.LEG);
        node[SWAG][SwagItem.Category.SHOE.ToString()].asText = session.swagInventory.CurrentItemInSlot(SwagItem.Category.SHOE);
        node[SWAG][SwagItem.Category.SPECIAL.ToString()].asText = session.swagInventory.CurrentItemInSlot(SwagItem.Category.SPECIAL);
        node[SWAG][SwagItem.Category.TOMBSTONE.ToString()].asText = session.swagInventory.CurrentItemInSlot(SwagItem.Category.TOMBSTONE);
        node[SWAG][SwagItem.Category.CHECKPOINT.ToString()].asText = session.swagInventory.CurrentItemInSlot(SwagItem.Category.CHECKPOINT);

        PlayerPrefs.SetString(SWAG, node.ToString());

        if (delaySave == false) { PlayerPrefs.Save(); }
    }

    public void LoadSwag(ApplicationSession session)
    {
        JSONNode node = JSONNode.CreateFromString(PlayerPrefs.GetString(SWAG, "{}"));

        SwagItem[] items = session.swagInventory.GetAllItems();
        List<SwagItem> defaultItems = new List<SwagItem>();
        defaultItems.AddRange(session.swagInventory.GetDefaultItems());

        for (int i = 0; i < items.Length; i++)
        {
            // Each item is reset to LOCKED first, so availability from an earlier load does not
            // carry over; the branches below only move it forward from there.
            items[i].availability = SwagItem.Availability.LOCKED;
            string value = node[SWAG][items[i].name].asText;

            if (value == WAITING_FOR_UNLOCK)
            {
                items[i].TagForUnlocking();
            }
            else if (value == UNLOCKED_NOT_BOUGHT)
            {
                items[i].Unlock();
            }
            else if (value == BOUGHT || defaultItems.Contains(items[i]))
            {
                items[i].Unlock();
                items[i].Buy();
            }
            else if (value != LOCKED)
            {
                // Any other value, including a missing entry, ends up unlocked; a saved LOCKED
                // value keeps the item locked.
                items[i].Unlock();
            }
        }

        // Equipping runs after all availabilities are restored, and each slot receives the item
        // name SaveSwag stored under that category.
        session.swagInventory.Equip(node[SWAG][SwagItem.Category.HAT.ToString()].asText, SwagItem.Category.HAT);
        session.swagInventory.Equip(node[SWAG][SwagItem.Category.TORSO.ToString()].asText, SwagItem.Category.TORSO);
        session.swagInventory.Equip(node[SWAG][SwagItem.Category.HAND.ToString()].asText, SwagItem.Category.HAND);
        session.swagInventory.Equip(node[SWAG][SwagItem.Category.LEG.ToString()].asText, SwagItem.Category.LEG);
        session.swagInventory.Equip(node[SWAG][SwagItem.Category.SHOE.ToString()].asText, SwagItem.Category.SHOE);
        session.swagInventory.Equip(node[SWAG][SwagItem.Category.SPECIAL.ToString()].asText, SwagItem.Category.SPECIAL);
        session.swagInventory.Equip(node[SWAG][SwagItem.Category.TOMBSTONE.ToString()].asText, SwagItem.Category.TOMBSTONE);
        session.swagInventory.Equip(node[SWAG][SwagItem.Category.CHECKPOINT.ToString()].asText, SwagItem.Category.CHECKPOINT);
    }

	public void SaveTweetData(ApplicationSession session, bool delaySave = false)
	{
		JSONNode node = new JSONNode();
		
		// Only the bird flag is kept under the TWITTER key.
		node[TWITTER][BIRD].asBool = session.savedTweetBird;
		
		PlayerPrefs.SetString(TWITTER, node.ToString());

		if (delaySave == false) { PlayerPrefs.Save(); }
	}
	
	public void LoadTweetData(ApplicationSession session)
	{
		JSONNode node = JSONNode.CreateFromString(PlayerPrefs.GetString(TWITTER, "{}"));
		
		session.savedTweetBird = node[TWITTER][BIRD].asBool;
	}
	
	public void SavePlayTime(ApplicationSession session, bool delaySave = false)
    {
        JSONNode node = new JSONNode();

        // Play time is stored as an int under the PlayerPrefs key TIME, but inside the JSON it
        // sits under TOTAL_PLAY_TIME.
        node[TOTAL_PLAY_TIME].asInt = session.TotalPlayTime;

        PlayerPrefs.SetString(TIME, node.ToString());

        if (delaySave == false) { PlayerPrefs.Save(); }
    }

    public void LoadPlayTime(ApplicationSession session, Action<int> OnLoadTime)
    {
        JSONNode node = JSONNode.CreateFromString(PlayerPrefs.GetString(TIME, "{}"));

        // The value goes to OnLoadTime rather than into the session, so the caller decides how to
        // apply it. A null callback throws here.
        OnLoadTime(node[TOTAL_PLAY_TIME].asInt);
    }

    public void SaveDeaths(ApplicationSession session, bool delaySave = false)
    {
        JSONNode node = new JSONNode();

        node[DEATHS].asInt = session.TotalDeaths;

        PlayerPrefs.SetString(DEATHS, node.ToString());

        if (delaySave == false) { PlayerPrefs.Save(); }
    }

    public void LoadDeaths(ApplicationSession session, Action<int> OnLoadDeaths)
    {
        JSONNode node = JSONNode.CreateFromString(PlayerPrefs.GetString(DEATHS, "{}"));

        // Like play time, the death count is only handed to the callback; OnLoadDeaths must not be
        // null.
        OnLoadDeaths(node[DEATHS].asInt);
    }

    public void SaveMaxIndex(ApplicationSession session, bool delaySave = false)
    {
        JSONNode node = new JSONNode();

        node[WATCH_MAX_INDEX].asInt = session.lastSeenMaxIndex;

        PlayerPrefs.SetString(WATCH_MAX_INDEX, node.ToString());

        if (delaySave == false) { PlayerPrefs.Save(); }
    }

    public void LoadMaxIndex(ApplicationSession session)
    {
        JSONNode node = JSONNode.CreateFromString(PlayerPrefs.GetString(WATCH_MAX_INDEX, "{}"));

        // Unlike the one-life and time-attack loaders, this makes no PropertyExists check, so a
        // missing key assigns whatever asInt gives for an absent property.
        session.lastSeenMaxIndex = node[WATCH_MAX_INDEX].asInt;
    }

    public void SaveLevels(List<LevelOrderObject> levels, bool delaySave = false)
    {
        JSONNode node = new JSONNode();

        // The whole LEVELS key is rewritten from this list alone, so records for levels not in the
        // list are dropped from storage. The level name is the JSON key, so two levels with the
        // same name share one entry and the later one wins.
        foreach (LevelOrderObject obj in levels)
        {
            node[LEVELS][obj.level.name][TIME].asFloat = obj.level.bestTime;
            node[LEVELS][obj.level.name][DEATHS].asInt = obj.level.fewestDeaths;

            node[LEVELS][obj.level.name][GOLD_DIMINISHING_RETURNS].asFloat = obj.level.goldDiminishingReturns;
            // Only year, month and day are stored, so the time of day in lastCompletedDate is
            // lost.
            node[LEVELS][obj.level.name][LAST_COMPLETED][YEAR].asInt = obj.level.lastCompletedDate.Year;
            node[LEVELS][obj.level.name][LAST_COMPLETED][MONTH].asInt = obj.level.lastCompletedDate.Month;
            node[LEVELS][obj.level.name][LAST_COMPLETED][DAY].asInt = obj.level.lastCompletedDate.Day;
        }

        PlayerPrefs.SetString(LEVELS, node.ToString());

        if (delaySave == false) { PlayerPrefs.Save(); }
    }

    public void LoadLevels(ApplicationSession session, List<LevelOrderObject> levels)
    {
        // Returns before reading storage or setting session.currentLevelName. Without this guard,
        // the fallback to levels[0] at the end would throw on an empty list.
        if (levels.Count == 0)
        {
            Debug.LogWarning("No levels loaded, autoloader from level?");
            return;
        }

        JSONNode node = JSONNode.CreateFromString(PlayerPrefs.GetString(LEVELS, "{}"));

        // Ends up as the completed level with the highest levelNumber, where completed means
        // bestTime is not TIME_NONE.
        LevelObject furthest = null;

        foreach (LevelOrderObject obj in levels)
        {
            // A level with a stored entry fills each field from its property, or from a default
            // when that property is missing. A level with no entry gets the same defaults in the
            // else branch.
            if (node[LEVELS].PropertyExists(obj.level.name) == true)
            {
                if (node[LEVELS][obj.level.name].PropertyExists(TIME))
                {
                    obj.level.bestTime = node[LEVELS][obj.level.name][TIME].asFloat;
                }
                else
                {
                    // TIME_NONE means never completed; the furthest-level check below relies on this
                    // exact value.
                    obj.level.bestTime = LevelObject.TIME_NONE;
                }

                if (node[LEVELS][obj.level.name].PropertyExists(DEATHS))
                {
                    obj.level.fewestDeaths = node[LEVELS][obj.level.name][DEATHS].asInt;
                }
                else
                {
                    // -1 marks no recorded death count, the same value the else branch below uses.
                    obj.level.fewestDeaths = -1;
                }

                if (node[LEVELS][obj.level.name].PropertyExists(GOLD_DIMINISHING_RETURNS) == true)
                {
                    obj.level.goldDiminishingReturns = node[LEVELS][obj.level.name][GOLD_DIMINISHING_RETURNS].asFloat;
                }
                else
                {
                    // 1f is the default when no diminishing-returns factor was saved.
                    obj.level.goldDiminishingReturns = 1f;
                }

                if (node[LEVELS][obj.level.name].PropertyExists(LAST_COMPLETED) == true)
                {
                    // Stored values outside DateTime's valid range make this constructor throw
                    // ArgumentOutOfRangeException, which stops the rest of the load.
                    obj.level.lastCompletedDate = new DateTime(node[LEVELS][obj.level.name][LAST_COMPLETED][YEAR].asInt, node[LEVELS][obj.level.name][LAST_COMPLETED][MONTH].asInt, node[LEVELS][obj.level.name][LAST_COMPLETED][DAY].asInt);
                }
                else
                {
                    // new DateTime() equals DateTime.MinValue, which is used when no completion
                    // date is stored.
                    obj.level.lastCompletedDate = new DateTime();
                }

                if (obj.level.bestTime != LevelObject.TIME_NONE)
                {
                    // Example: levels numbered 1, 2 and 3 in list order, with saved times on 1 and
                    // 3, selects level 3. The choice goes by levelNumber, not by list position.
                    if (furthest == null || obj.level.levelNumber > furthest.levelNumber)
                    {
                        furthest = obj.level;
                    }
                }
            }
            else
            {
                obj.level.bestTime = LevelObject.TIME_NONE;
                obj.level.fewestDeaths = -1;
                obj.level.goldDiminishingReturns = 1f;
                obj.level.lastCompletedDate = new DateTime();
            }
        }

        if (furthest != null)
        {
            session.currentLevelName = furthest.sceneName;
        }
        else
        {
            // With no completed level, play resumes at the first entry of the list, whatever its
            // levelNumber.
            session.currentLevelName = levels[0].level.sceneName;
        }
    }

    public void SaveOneLifeChallangeProgress(ApplicationSession session, bool delaySave = false)
    {
        JSONNode node = new JSONNode();

        // The furthest index is nested under ONE_LIFE_CHALLENGE and INDEX.
        node[ONE_LIFE_CHALLENGE][INDEX].asInt = session.furthestOneLifeChallenge;

        PlayerPrefs.SetString(ONE_LIFE_CHALLENGE, node.ToString());

        if (delaySave == false) { PlayerPrefs.Save(); }
    }

    public void LoadOneLifeChallangeProgress(ApplicationSession session)
    {
        JSONNode node = JSONNode.CreateFromString(PlayerPrefs.GetString(ONE_LIFE_CHALLENGE, "{}"));

        // Without a saved key, for example on first launch, the index is set to -1.
        if (node.PropertyExists(ONE_LIFE_CHALLENGE))
        {
            session.furthestOneLifeChallenge = node[ONE_LIFE_CHALLENGE][INDEX].asInt;
        }
        else
        {
            session.furthestOneLifeChallenge = -1;
        }
    }

    public void SaveTimeAttackRecord(ApplicationSession session, bool delaySave = false)
    {
        JSONNode node = new JSONNode();

        node[TIME_ATTACK].asFloat = session.fastestTimeAttack;

        PlayerPrefs.SetString(TIME_ATTACK, node.ToString());

        if (delaySave == false) { PlayerPrefs.Save(); }
    }

    public void LoadTimeAttackRecord(ApplicationSession session)
    {
        JSONNode node = JSONNode.CreateFromString(PlayerPrefs.GetString(TIME_ATTACK, "{}"));

        if (node.PropertyExists(TIME_ATTACK))
        {
            session.fastestTimeAttack = node[TIME_ATTACK].asFloat;
        }
        else
        {
            // Without a saved record, fastestTimeAttack becomes 1e9f. SaveTimeAttackRecord writes
            // that value back unchanged, so after the next save the key exists and holds 1e9f.
            session.fastestTimeAttack = 1e9f;
        }
    }
}
