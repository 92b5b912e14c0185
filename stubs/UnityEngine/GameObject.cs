// Stand-in for UnityEngine.GameObject (named, tagged, layered object holding components; active state).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// An object in the world: a Transform, components and an active switch.
	/// </summary>
	public sealed class GameObject : Object
	{
		#region Fields
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal Transform transformComponent;
		[NonSerialized] internal bool activeSelfState = true;
		[NonSerialized] internal bool activeState;
		[NonSerialized] internal bool loading;
		[NonSerialized] internal string sceneName;
		#endregion

		#region Construction
		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, EngineHost.IsBuilding)
		{
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type type in components)
				AddComponent(type);
		}

		/// <summary>A GameObject; while <paramref name="loading"/> it stays inactive until the engine activates it.</summary>
		internal GameObject(string name, bool loading)
		{
			this.name = name;
			this.loading = loading;
			tag = "Untagged";
			sceneName = EngineHost.CurrentSceneName;
			transformComponent = new Transform();
			transformComponent.owner = this;
			components.Add(transformComponent);
			activeState = !loading;
			EngineHost.gameObjects.Add(this);
			if (loading)
				EngineHost.loadingObjects.Add(this);
		}
		#endregion

		#region Properties
		/// <summary>The Transform.</summary>
		public Transform transform { get { return transformComponent; } }

		/// <summary>This GameObject.</summary>
		public GameObject gameObject { get { return this; } }

		/// <summary>The layer (0..31).</summary>
		public int layer { get; set; }

		/// <summary>The tag; any string is accepted.</summary>
		public string tag { get; set; }

		/// <summary>The object's own active switch.</summary>
		public bool activeSelf { get { return activeSelfState; } }

		/// <summary>Active itself and all its parents.</summary>
		public bool activeInHierarchy { get { return activeState; } }
		#endregion

		#region Methods
		/// <summary>Switches the object on or off; scripts get OnEnable/OnDisable as the hierarchy's state changes.</summary>
		public void SetActive(bool value)
		{
			if (activeSelfState == value)
				return;
			activeSelfState = value;
			EngineHost.RefreshActive(this);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		/// <summary>Adds a component of the type (and the components it requires).</summary>
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Adds a component of the type (and the components it requires); a script gets Awake/OnEnable when the object is active.</summary>
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform))
				return transformComponent;
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type required in new Type[] { require.m_Type0, require.m_Type1, require.m_Type2 })
				{
					if (required != null && !required.IsAbstract && GetComponent(required) == null)
						AddComponent(required);
				}
			}
			Component component = EngineHost.CreateComponent(componentType, this);
			if (activeState && component is MonoBehaviour)
				EngineHost.SendAwakeAndEnable((MonoBehaviour)component);
			return component;
		}
		#endregion

		#region Lookups
		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (!c.isDestroyed && c is T)
					return (T)(object)c;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.isDestroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		/// <summary>Components of this object and its children, depth first; inactive objects only when asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			CollectInChildren(found, includeInactive);
			return found.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			T[] all = GetComponentsInParent<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		/// <summary>Components of this object and its parents, nearest first.</summary>
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			for (Transform t = transformComponent; (object)t != null; t = t.parentTransform)
			{
				if (includeInactive || t.owner.activeState)
					t.owner.Collect(found);
			}
			return found.ToArray();
		}

		private void Collect<T>(List<T> found)
		{
			foreach (Component c in components)
			{
				if (!c.isDestroyed && c is T)
					found.Add((T)(object)c);
			}
		}

		private void CollectInChildren<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeState)
				return;
			Collect(found);
			foreach (Transform child in transformComponent.children)
				child.owner.CollectInChildren(found, includeInactive);
		}
		#endregion

		#region Messages
		/// <summary>Calls the named method (any visibility, most-derived) on every script of this object.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c.isDestroyed || !(c is MonoBehaviour))
					continue;
				if (EngineHost.Send(c, methodName, value, true))
					received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		#endregion

		#region Static
		/// <summary>The first active GameObject with the name (or the path "A/B"), or null.</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Split(new char[] { '/' }, 2);
			foreach (GameObject go in EngineHost.gameObjects.ToArray())
			{
				if (go.isDestroyed || !go.activeState)
					continue;
				if (parts.Length == 1 && go.name == name)
					return go;
				if (parts.Length == 2 && (object)go.transform.parentTransform == null && go.name == parts[0])
				{
					Transform found = go.transform.Find(parts[1]);
					if ((object)found != null && found.owner.activeState)
						return found.owner;
				}
			}
			return null;
		}

		/// <summary>The first active GameObject with the tag, or null.</summary>
		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		/// <summary>The first active GameObject with the tag, or null.</summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>All active GameObjects with the tag.</summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in EngineHost.gameObjects)
			{
				if (!go.isDestroyed && go.activeState && go.tag == tag)
					found.Add(go);
			}
			return found.ToArray();
		}
		#endregion
	}
}
