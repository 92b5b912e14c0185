// Stand-in for UnityEngine.HideFlags and UnityEngine.SendMessageOptions (plain enums).
using System;

namespace UnityEngine
{
	/// <summary>Editor visibility flags (kept, without effect).</summary>
	[Flags]
	public enum HideFlags
	{
		HideAndDontSave = 61
	}

	/// <summary>Whether SendMessage logs an error when nothing receives it.</summary>
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
