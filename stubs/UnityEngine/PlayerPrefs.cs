// Stand-in for UnityEngine.PlayerPrefs (key/value store kept in a JSON file at EngineHost.playerPrefsPath).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	/// <summary>
	/// Ints, floats and strings by key; read from the file on first use, written by Save (and Application.Quit).
	/// </summary>
	public static class PlayerPrefs
	{
		#region Fields
		private static Dictionary<string, object> values;
		private static string loadedPath;
		#endregion

		#region Access
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }

		/// <summary>Writes every key to the file.</summary>
		public static void Save()
		{
			JsonObject ints = new JsonObject(), floats = new JsonObject(), strings = new JsonObject();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				if (pair.Value is int)
					ints[pair.Key] = (int)pair.Value;
				else if (pair.Value is float)
					floats[pair.Key] = (float)pair.Value;
				else
					strings[pair.Key] = (string)pair.Value;
			}
			JsonObject root = new JsonObject();
			root["ints"] = ints;
			root["floats"] = floats;
			root["strings"] = strings;
			string directory = Path.GetDirectoryName(Path.GetFullPath(loadedPath));
			if (!string.IsNullOrEmpty(directory))
				Directory.CreateDirectory(directory);
			File.WriteAllText(loadedPath, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
		}
		#endregion

		#region Engine
		private static T Get<T>(string key, T defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		/// <summary>The keys, read from the file when first used or when the path changed.</summary>
		private static Dictionary<string, object> Values
		{
			get
			{
				// Changing EngineHost.playerPrefsPath makes the next access read the new file and
				// drop unsaved changes, unlike Unity, whose store has no such switch.
				if (values == null || loadedPath != EngineHost.playerPrefsPath)
					Load();
				return values;
			}
		}

		private static void Load()
		{
			loadedPath = EngineHost.playerPrefsPath;
			values = new Dictionary<string, object>();
			if (!File.Exists(loadedPath))
				return;
			try
			{
				JsonNode root = JsonNode.Parse(File.ReadAllText(loadedPath));
				foreach (KeyValuePair<string, JsonNode> pair in Section(root, "ints"))
					values[pair.Key] = pair.Value.GetValue<int>();
				foreach (KeyValuePair<string, JsonNode> pair in Section(root, "floats"))
					values[pair.Key] = pair.Value.GetValue<float>();
				foreach (KeyValuePair<string, JsonNode> pair in Section(root, "strings"))
					values[pair.Key] = pair.Value.GetValue<string>();
			}
			catch (Exception e)
			{
				Debug.LogWarning("PlayerPrefs file '" + loadedPath + "' could not be read: " + e.Message);
			}
		}

		private static IEnumerable<KeyValuePair<string, JsonNode>> Section(JsonNode root, string name)
		{
			JsonObject section = root == null ? null : root[name] as JsonObject;
			return section == null ? new Dictionary<string, JsonNode>() : (IEnumerable<KeyValuePair<string, JsonNode>>)section;
		}

		/// <summary>Forgets unsaved changes; the file is read again on next use.</summary>
		internal static void Reset()
		{
			values = null;
			loadedPath = null;
		}

		/// <summary>Saves when anything was used.</summary>
		internal static void SaveIfLoaded()
		{
			if (values != null)
				Save();
		}
		#endregion
	}
}
