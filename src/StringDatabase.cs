using System;
using System.Collections.Generic;
using UnityEngine;
using RenvaTra.Globalization;

/// <summary>
/// Texts of the game by key and language, kept as an asset. Texts may hold chevron tokens such as
/// "&lt;b&gt;" that the text meshes replace.
/// </summary>
public class StringDatabase : ScriptableObject
{
	/// <summary>
	/// One text: its key, its language and the text itself.
	/// </summary>
	[Serializable]
	public class Entry
	{
		public string key;
		public Globalizer.Language language;
		public string text;
	}

	#region Data (Consider as serialized)
	public List<Entry> entries = new List<Entry>();
	#endregion

	#region Public methods
	/// <summary>
	/// The text of the first entry with pKey in pLanguage, or null when there is none.
	/// </summary>
	public string GetFirstMatch(string pKey, Globalizer.Language pLanguage)
	{
		for (int i = 0; i < entries.Count; i++)
		{
			if (entries[i].key == pKey && entries[i].language == pLanguage)
			{
				return entries[i].text;
			}
		}
		return null;
	}
	#endregion
}
