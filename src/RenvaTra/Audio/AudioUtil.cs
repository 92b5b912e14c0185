using UnityEngine;

namespace RenvaTra.Audio
{
	/// <summary>
	/// Small helpers for the audio channels.
	/// </summary>
	public static class AudioUtil
	{
		/// <summary>
		/// The T already on pGameObject, or a new one added to it.
		/// </summary>
		public static T GetOrAddComponent<T>(GameObject pGameObject) where T : Component
		{
			T component = pGameObject.GetComponent<T>();
			if (component == null)
			{
				component = pGameObject.AddComponent<T>();
			}
			return component;
		}
	}
}
