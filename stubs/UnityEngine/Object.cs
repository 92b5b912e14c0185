// Stand-in for UnityEngine.Object (base of engine objects: fake null, Destroy, Instantiate, FindObjectsOfType).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base of every engine object. A destroyed object compares equal to null.
	/// </summary>
	public class Object
	{
		#region Fields
		[NonSerialized] private static int nextInstanceId;
		[NonSerialized] private int instanceId;
		[NonSerialized] private string objectName = "";
		[NonSerialized] internal bool isDestroyed;
		[NonSerialized] internal bool destroyPending;
		#endregion

		#region Construction
		public Object()
		{
			instanceId = ++nextInstanceId;
		}
		#endregion

		#region Properties
		/// <summary>The object's name (a component forwards to its GameObject).</summary>
		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		/// <summary>Editor flags; kept, without effect.</summary>
		public HideFlags hideFlags { get; set; }
		#endregion

		#region Methods

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null)
				return false;
			return this == o;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return isDestroyed ? "null" : name + " (" + GetType().FullName + ")";
		}
		#endregion

		#region Operators
		private static bool IsNull(Object o)
		{
			return (object)o == null || o.isDestroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		/// <summary>True when the object exists and is not destroyed.</summary>
		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}
		#endregion

		#region Static
		/// <summary>Destroys the object at the end of the frame (a GameObject with its children and components).</summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj) || obj.destroyPending)
				return;
			obj.destroyPending = true;
			EngineHost.destroyQueue.Add(obj);
		}

		/// <summary>Destroys the object now.</summary>
		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj))
				return;
			EngineHost.DestroyNow(obj);
		}

		/// <summary>Keeps the object's root when a scene is replaced.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			if (go != null)
				go.transform.root.gameObject.sceneName = EngineHost.DontDestroySceneName;
		}

		/// <summary>A copy of the object (a GameObject with its children and components).</summary>
		public static Object Instantiate(Object original)
		{
			return EngineHost.Clone(original);
		}

		/// <summary>A copy of the object (a GameObject with its children and components).</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)EngineHost.Clone(original);
		}

		/// <summary>The first live object of the type on an active GameObject, or null.</summary>
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>The first live object of the type on an active GameObject, or null.</summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		/// <summary>Live components (or GameObjects) of the type on active GameObjects; the array's element type is <paramref name="type"/>.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineHost.gameObjects)
			{
				if (go.isDestroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.components)
				{
					if (!c.isDestroyed && type.IsInstanceOfType(c))
						found.Add(c);
				}
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				result.SetValue(found[i], i);
			return (Object[])result;
		}

		/// <summary>Live components of the type on active GameObjects.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}
		#endregion
	}
}
