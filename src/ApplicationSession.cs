using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What lasts for the whole run of the application: the game mode, the clock, input, music, the
/// services, the player's records and their storage through UserProfile. Every ApplicationState
/// sees it as its session.
/// </summary>
public class ApplicationSession
{
	#region Types
	/// <summary>
	/// How the levels are played: one by one, all against the clock, or all on one life.
	/// </summary>
	public enum Mode
	{
		Normal,
		TimeAttack,
		OneLifeChallange
	}
	#endregion

	#region Data (Consider as public)
	public Mode mode;

	/// <summary>
	/// The run being played; null outside a game.
	/// </summary>
	public GameSession gameSession;

	/// <summary>
	/// Set by StateBase once the music scene is loaded.
	/// </summary>
	public MusicPlayer musicPlayer;
	public Metronome metronomeWorld;

	/// <summary>
	/// The game clock, stepped every frame by ApplicationRoot; pause states stop it.
	/// </summary>
	public SheTimeProvider sheTime = new SheTimeProvider();
	public SWMDInput input = new SWMDInput();
	public SheTwitterAbstract sheTwitter = new SheTwitterDefault();

	/// <summary>
	/// The scene name of the level last played, or the furthest completed one after loading.
	/// </summary>
	public string currentLevelName;

	/// <summary>
	/// The challenge records: the time of the running challenge, the fastest time attack (1e9 for
	/// none) and the furthest level reached on one life (-1 for none).
	/// </summary>
	public float totalChallengeTime;
	public float fastestTimeAttack = 1e9f;
	public int furthestOneLifeChallenge = -1;

	/// <summary>
	/// The highest "watch Max die" episode the player has opened.
	/// </summary>
	public int lastSeenMaxIndex;
	public bool savedTweetBird;
	#endregion

	#region Data (Consider as private)
	UserProfile profile = new UserProfile();
	int totalDeaths;
	int totalPlayTime;
	SwagInventory _swagInventory;
	HelloEveryplay _everyplay;
	SettingsFetcher _settingsFetcher;
	#endregion

	#region Constructor
	public ApplicationSession()
	{
		sheTwitter.Initialize();
	}
	#endregion

	#region Getters/Setters
	/// <summary>
	/// Deaths over all runs, saved ones included.
	/// </summary>
	public int TotalDeaths
	{
		get { return totalDeaths; }
	}

	/// <summary>
	/// Seconds played: the saved total plus this session's clock.
	/// </summary>
	public int TotalPlayTime
	{
		get { return totalPlayTime + (int)sheTime.Now(); }
	}

	/// <summary>
	/// The swag inventory asset, found in the global module's database as the game design is.
	/// </summary>
	public SwagInventory swagInventory
	{
		get
		{
			if (_swagInventory == null)
			{
				ModuleGlobal moduleGlobal = (ModuleGlobal)Resources.Load(ModuleGlobal.MODULE_NAME);
				_swagInventory = moduleGlobal.database.GetFirstAttribute<SwagInventory>();
			}
			return _swagInventory;
		}
	}

	/// <summary>
	/// The recording manager, found by its tag once its scene is loaded.
	/// </summary>
	public HelloEveryplay everyplay
	{
		get
		{
			if (_everyplay == null)
			{
				_everyplay = GameObject.FindGameObjectWithTag(HelloEveryplay.TAG).GetComponent<HelloEveryplay>();
			}
			return _everyplay;
		}
	}

	/// <summary>
	/// The settings downloader, found in the loaded scenes.
	/// </summary>
	public SettingsFetcher settingsFetcher
	{
		get
		{
			if (_settingsFetcher == null)
			{
				_settingsFetcher = Object.FindObjectOfType<SettingsFetcher>();
			}
			return _settingsFetcher;
		}
	}
	#endregion

	#region Saving and loading
	/// <summary>
	/// Loads everything saved: records, swag, the levels' bests and the level to resume.
	/// </summary>
	public void InitialLoad(List<GameDesign.LevelOrderObject> levels)
	{
		profile.LoadAll(this, levels, t => totalPlayTime = t, d => totalDeaths = d);
	}

	public void SaveAll(List<GameDesign.LevelOrderObject> levels)
	{
		profile.SaveAll(this, levels);
	}

	public void SaveLastSeenIndex()
	{
		profile.SaveMaxIndex(this);
	}

	public void SaveTweetData()
	{
		profile.SaveTweetData(this);
	}
	#endregion

	#region Records
	/// <summary>
	/// Counts one more death and saves the count.
	/// </summary>
	public void RecordDeath()
	{
		totalDeaths++;
		profile.SaveDeaths(this);
	}

	/// <summary>
	/// Keeps levelNumber when it is further than the one-life record, and saves the record.
	/// </summary>
	public void ReportOneLifeChallangeProgress(int levelNumber)
	{
		if (levelNumber > furthestOneLifeChallenge)
		{
			furthestOneLifeChallenge = levelNumber;
			profile.SaveOneLifeChallangeProgress(this);
		}
	}

	/// <summary>
	/// Called after the last level of a time attack: keeps the challenge time when it beats the
	/// record, and saves the record.
	/// </summary>
	public void ReportTimeAttackProgress()
	{
		if (totalChallengeTime < fastestTimeAttack)
		{
			fastestTimeAttack = totalChallengeTime;
			profile.SaveTimeAttackRecord(this);
		}
	}
	#endregion
}
