/*
 * Downloads a JSON settings file once at startup and stores two URLs and an optional index from it
 * in public fields. Start begins the request only when the network is reachable, and Update polls
 * it each frame. A finished request without an error is parsed by SaveDataFromWWW; a request still
 * pending, or one that finished with an error, keeps being polled until timeoutDuration seconds
 * have passed, then a warning is logged and polling stops. hasFetched reports success only when
 * both URLs are non-empty.
 */
using UnityEngine;
using JohJSON;

public class SettingsFetcher : MonoBehaviour 
{
	#region constants

	public static string SETTINGS_JSON_URL = "http://settings.example/live/SWMD/settings.json";
	const string MUSIC_STORE_TAG = "music-store";
	const string WATCH_MAX_DIE_TAG = "watch-max-die";
	const string INDEX = "index";
	const string URL_TAG = "url";
	#endregion

	#region variables
	/// <summary>
	/// Value held by watchMaxDieIndex when the parsed data has no index property.
	/// </summary>
	public const int WATCH_MAX_DIE_INDEX_NONE = -1;
	public float timeoutDuration;

	[HideInInspector]
	public string musicStoreURL = string.Empty;

	[HideInInspector]
	public string watchMaxDieURL = string.Empty;

	[HideInInspector]
	public int watchMaxDieIndex = WATCH_MAX_DIE_INDEX_NONE;
	#endregion

	#region members
	JSONNode node;
	WWW www;
	float startLoadingTime;
	bool hasTimedOut;
	#endregion

	#region getters/setters
	public bool hasFetched
	{
		get
		{
			return
				!string.IsNullOrEmpty(musicStoreURL) &&
				!string.IsNullOrEmpty(watchMaxDieURL);
		}
	}
	#endregion

	#region unity methods
	void Update()
	{
		// A null request means it never started or was already handled; after a timeout the
		// request is abandoned.
		if (www == null || hasTimedOut)
		{
			return;
		}
		if (www.isDone && string.IsNullOrEmpty(www.error))
		{
			SaveDataFromWWW();
			// Clearing the request stops Update from parsing the same response again.
			www = null;
		}
		else if (Time.time - startLoadingTime >= timeoutDuration)
		{
			Debug.LogWarning("Timeout when attempting to fetch URL list.");
			hasTimedOut = true;
		}
	}

	void Start()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			startLoadingTime = Time.time;
			www = new WWW(SETTINGS_JSON_URL);
		}
		else
		{
			Debug.LogWarning("No network reachability. Cannot download settings from server.");
		}
	}
	#endregion

	#region other methods
	void SaveDataFromWWW()
	{
		string data = www.text;

		// Empty response text leaves the previously stored values unchanged.
		if (!string.IsNullOrEmpty(data))
		{
			JSONNode node = JSONNode.CreateFromString(data);

			JSONNode musicStore = node[MUSIC_STORE_TAG];
			musicStoreURL = musicStore[URL_TAG].asText;

			JSONNode watchMaxDie = node[WATCH_MAX_DIE_TAG];
			watchMaxDieURL = watchMaxDie[URL_TAG].asText;
			// Resetting to the none value makes a later fetch without an index clear an index
			// stored by an earlier one.
			if (watchMaxDie.PropertyExists(INDEX))
			{
				watchMaxDieIndex = watchMaxDie[INDEX].asInt;
			}
			else
			{
				watchMaxDieIndex = WATCH_MAX_DIE_INDEX_NONE;
			}
		}
	}
	#endregion
}
