// Stand-in for UnityEngine.ScriptableObject (data asset; Awake/OnEnable on creation).
using System;

namespace UnityEngine
{
	/// <summary>
	/// A data asset made with CreateInstance; it gets Awake and OnEnable when made, OnDisable and OnDestroy when destroyed.
	/// </summary>
	public class ScriptableObject : Object
	{
		/// <summary>A new instance of the type.</summary>
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		/// <summary>A new instance of the type.</summary>
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject asset = (ScriptableObject)EngineHost.CreateInstance(type);
			EngineHost.Send(asset, "Awake", null, false);
			EngineHost.Send(asset, "OnEnable", null, false);
			return asset;
		}
	}
}
