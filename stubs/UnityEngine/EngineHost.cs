// Stand-in engine host: the frame loop, message dispatch, object registry and host-only calls (no Unity counterpart).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// The engine's part, driven by the host (the start program or a test): steps frames, keeps the objects,
	/// and takes the resources, scenes and input that the engine's asset files and devices would give.
	/// </summary>
	public static class EngineHost
	{
		#region Types
		/// <summary>A scene load waiting for the next frame.</summary>
		private sealed class PendingLoad
		{
			public string name;
			public bool additive;
			public AsyncOperation operation;
		}
		#endregion

		#region State
		internal const string DontDestroySceneName = "DontDestroyOnLoad";

		/// <summary>Live GameObjects, in creation order.</summary>
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		/// <summary>Live scripts, in creation order.</summary>
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		/// <summary>Objects to destroy at the end of the frame.</summary>
		internal static readonly List<Object> destroyQueue = new List<Object>();
		/// <summary>GameObjects built by a scene builder or Instantiate, not yet activated.</summary>
		internal static readonly List<GameObject> loadingObjects = new List<GameObject>();

		private static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();
		private static readonly HashSet<string> loadedScenes = new HashSet<string>();
		private static readonly Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();
		private static string activeSceneName = "";
		private static string buildingSceneName;
		private static int buildDepth;

		/// <summary>The file PlayerPrefs are kept in (default: env UNITY_PLAYERPREFS, else PlayerPrefs.json in the current directory).</summary>
		public static string playerPrefsPath = DefaultPlayerPrefsPath();

		/// <summary>The labels that OnGUI drew in the last frame, in order (nothing is drawn; a host reads them).</summary>
		public static readonly List<string> guiLabels = new List<string>();

		internal static bool IsBuilding { get { return buildDepth > 0; } }
		internal static string CurrentSceneName { get { return buildingSceneName ?? activeSceneName; } }

		private static string DefaultPlayerPrefsPath()
		{
			string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
			return string.IsNullOrEmpty(path) ? Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.json") : path;
		}
		#endregion

		#region Host calls
		/// <summary>
		/// One frame: time advances; waiting scene loads run; Start; FixedUpdate then Physics2D.Simulate once per
		/// Time.fixedDeltaTime of game time passed; Start for newly enabled scripts; Update; coroutines; LateUpdate; OnGUI;
		/// then the objects destroyed during the frame go.
		/// </summary>
		public static void Step(float deltaTime = 1f / 60f)
		{
			Time.BeginFrame(deltaTime);
			Input.BeginFrame();
			RunPendingLoads();
			RunStart();
			double fixedStep = Time.fixedDeltaTime;
			while (fixedStep > 0 && Time.fixedTimeExact + fixedStep <= Time.timeExact + 1e-9)
			{
				Time.fixedTimeExact += fixedStep;
				Time.inFixedStep = true;
				try
				{
					RunPhase("FixedUpdate");
					try
					{
						Physics2D.Simulate(Time.fixedDeltaTime);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
				finally
				{
					Time.inFixedStep = false;
				}
			}
			RunStart();
			RunPhase("Update");
			RunCoroutines();
			RunPhase("LateUpdate");
			guiLabels.Clear();
			RunPhase("OnGUI");
			ProcessDestroyQueue();
		}

		/// <summary>Destroys every object and clears the registries, time, input, unsaved PlayerPrefs and recorded calls.</summary>
		public static void Reset()
		{
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (!go.isDestroyed && (object)go.transform.parentTransform == null)
					DestroyNow(go);
			}
			gameObjects.Clear();
			behaviours.Clear();
			destroyQueue.Clear();
			loadingObjects.Clear();
			resources.Clear();
			scenes.Clear();
			pendingLoads.Clear();
			loadedScenes.Clear();
			activeSceneName = "";
			buildingSceneName = null;
			buildDepth = 0;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			Application.Reset();
			guiLabels.Clear();
		}

		/// <summary>What Resources.Load/LoadAsync(path) returns.</summary>
		public static void RegisterResource(string path, Object asset)
		{
			resources[path] = asset;
		}

		/// <summary>What Application.LoadLevelAsync/LoadLevelAdditiveAsync(name) runs: it creates the scene's objects.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			scenes[name] = builder;
		}

		/// <summary>Holds or releases a key (sampled when the next frame starts; GetKeyDown/GetKeyUp report the change in that frame).</summary>
		public static void SetKey(KeyCode key, bool held)
		{
			Input.SetKey(key, held);
		}

		/// <summary>Sets the mouse position (pixels) and whether the left button is held.</summary>
		public static void SetMouse(Vector3 position, bool leftHeld)
		{
			Input.SetMouse(position, leftHeld);
		}

		/// <summary>Sets the touches Input reports from now on (none when empty).</summary>
		public static void SetTouches(params Touch[] touches)
		{
			Input.SetTouches(touches);
		}

		/// <summary>What Application.internetReachability reports from now on (until Reset).</summary>
		public static void SetInternetReachability(NetworkReachability reachability)
		{
			Application.reachability = reachability;
		}
		#endregion

		#region Frame
		private static void RunStart()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.isDestroyed || mb.started || !mb.awoken || !mb.enabled || !mb.owner.activeState)
					continue;
				mb.started = true;
				Send(mb, "Start", null, false);
			}
		}

		private static void RunPhase(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.isDestroyed || !mb.started || !mb.enabled || !mb.owner.activeState)
					continue;
				Send(mb, message, null, false);
			}
		}

		private static void RunCoroutines()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.isDestroyed || mb.coroutines.Count == 0 || !mb.owner.activeState)
					continue;
				foreach (Coroutine c in mb.coroutines.ToArray())
				{
					if (c.IsReady())
						c.Advance();
				}
			}
		}

		private static void ProcessDestroyQueue()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object obj in batch)
					DestroyNow(obj);
			}
		}
		#endregion

		#region Messages
		/// <summary>
		/// Calls the named method (any visibility, the most-derived declaration) on a script or ScriptableObject.
		/// With <paramref name="withArgument"/> a method taking the argument is preferred to one taking nothing.
		/// An exception inside is logged. Returns whether a method was found.
		/// </summary>
		internal static bool Send(Object target, string message, object argument, bool withArgument)
		{
			Type type = target.GetType();
			Type argumentType = withArgument ? (argument == null ? typeof(void) : argument.GetType()) : null;
			string key = type.AssemblyQualifiedName + "|" + message + "|" + (argumentType == null ? "" : argumentType.FullName);
			MethodInfo method;
			if (!messageCache.TryGetValue(key, out method))
			{
				method = FindMessage(type, message, argumentType);
				messageCache[key] = method;
			}
			if (method == null)
				return false;
			try
			{
				method.Invoke(target, method.GetParameters().Length == 1 ? new object[] { argument } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, target);
			}
			return true;
		}

		private static MethodInfo FindMessage(Type type, string message, Type argumentType)
		{
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
			{
				MethodInfo withoutArgument = null;
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name != message || m.IsAbstract || m.ContainsGenericParameters)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0)
						withoutArgument = m;
					else if (ps.Length == 1 && argumentType != null && Accepts(ps[0].ParameterType, argumentType))
						return m;
				}
				if (withoutArgument != null)
					return withoutArgument;
			}
			return null;
		}

		private static bool Accepts(Type parameterType, Type argumentType)
		{
			if (argumentType == typeof(void))
				return !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null;
			return parameterType.IsAssignableFrom(argumentType);
		}

		internal static void SendAwakeAndEnable(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake", null, false);
			}
			if (mb.enabled && !mb.isDestroyed && mb.owner.activeState)
				SendEnable(mb);
		}

		internal static void SendEnable(MonoBehaviour mb)
		{
			if (mb.enableSent)
				return;
			mb.enableSent = true;
			Send(mb, "OnEnable", null, false);
		}

		internal static void SendDisable(MonoBehaviour mb)
		{
			if (!mb.enableSent)
				return;
			mb.enableSent = false;
			Send(mb, "OnDisable", null, false);
		}
		#endregion

		#region Objects
		/// <summary>A new instance of the type (its constructor run when it has a parameterless one).</summary>
		internal static object CreateInstance(Type type)
		{
			object instance;
			try
			{
				instance = Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				instance = RuntimeHelpers.GetUninitializedObject(type);
			}
			if (instance is Object && !IsEngineType(type))
				FillSerializedFields(instance);
			return instance;
		}

		/// <summary>
		/// As the engine's serializer leaves a new component or asset: no serialized string, array, list or
		/// serializable class of the project's is null.
		/// </summary>
		private static void FillSerializedFields(object target, int depth = 0)
		{
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = target.GetType(); t != null && !IsEngineType(t); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(flags))
				{
					Type type = field.FieldType;
					if (field.IsNotSerialized || field.IsInitOnly || !IsSerializedField(field) || typeof(Object).IsAssignableFrom(type))
						continue;
					object value = field.GetValue(target);
					if (value != null)
					{
						if (depth < 4 && !type.IsValueType && IsUserSerializable(type))
							FillSerializedFields(value, depth + 1);
					}
					else if (type == typeof(string))
						field.SetValue(target, "");
					else if (type.IsArray)
						field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
					else if (!type.IsValueType && !type.IsAbstract)
					{
						field.SetValue(target, Activator.CreateInstance(type, true));
						if (depth < 4 && IsUserSerializable(type))
							FillSerializedFields(field.GetValue(target), depth + 1);
					}
				}
			}
		}

		/// <summary>Attaches a new component of the type, without messages.</summary>
		internal static Component CreateComponent(Type type, GameObject owner)
		{
			Component component = (Component)CreateInstance(type);
			component.owner = owner;
			owner.components.Add(component);
			if (component is MonoBehaviour)
				behaviours.Add((MonoBehaviour)component);
			return component;
		}

		/// <summary>Brings the object's and its children's active state up to date, with Awake/OnEnable/OnDisable.</summary>
		internal static void RefreshActive(GameObject go)
		{
			Transform parent = go.transform.parentTransform;
			bool active = !go.loading && !go.isDestroyed && go.activeSelfState && ((object)parent == null || parent.owner.activeState);
			if (active == go.activeState)
				return;
			go.activeState = active;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.isDestroyed)
					continue;
				if (go.activeState != active)
					return;
				if (active)
				{
					SendAwakeAndEnable(mb);
				}
				else
				{
					SendDisable(mb);
					mb.StopAllCoroutines();
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (go.activeState != active)
					return;
				RefreshActive(child.owner);
			}
		}

		/// <summary>Activates what a scene builder or Instantiate built (Awake/OnEnable, parents first).</summary>
		private static void ActivateLoading()
		{
			GameObject[] built = loadingObjects.ToArray();
			loadingObjects.Clear();
			HashSet<GameObject> set = new HashSet<GameObject>(built);
			foreach (GameObject go in built)
				go.loading = false;
			// A loaded scene wakes as it was saved from the editor: every part of it awake before the
			// objects above it run their Awake (the engine gives no order), children first.
			List<GameObject> order = new List<GameObject>();
			foreach (GameObject go in built)
			{
				Transform parent = go.transform.parentTransform;
				if (!go.isDestroyed && ((object)parent == null || !set.Contains(parent.owner)))
					MarkActive(go, order);
			}
			foreach (GameObject go in order)
			{
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (go.activeState && mb != null && !mb.isDestroyed)
						SendAwakeAndEnable(mb);
				}
			}
		}

		/// <summary>Sets the object's and its children's active state, listing the newly active ones children first.</summary>
		private static void MarkActive(GameObject go, List<GameObject> order)
		{
			Transform parent = go.transform.parentTransform;
			bool active = !go.loading && !go.isDestroyed && go.activeSelfState && ((object)parent == null || parent.owner.activeState);
			if (active == go.activeState)
				return;
			go.activeState = active;
			foreach (Transform child in go.transform.children.ToArray())
				MarkActive(child.owner, order);
			if (active)
				order.Add(go);
		}

		/// <summary>Destroys the object now: scripts get OnDisable and OnDestroy; it then compares equal to null.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.isDestroyed)
				return;
			if (obj is GameObject)
			{
				GameObject go = (GameObject)obj;
				Transform parent = go.transform.parentTransform;
				SendDestroyMessages(go);
				if (go.isDestroyed)
					return;
				if ((object)parent != null)
					parent.children.Remove(go.transform);
				go.transform.parentTransform = null;
				MarkDestroyed(go);
			}
			else if (obj is Transform)
			{
				obj.destroyPending = false;
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (obj is Component)
			{
				Component c = (Component)obj;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					SendDisable(mb);
					mb.StopAllCoroutines();
					if (mb.awoken)
						Send(mb, "OnDestroy", null, false);
					behaviours.Remove(mb);
				}
				c.isDestroyed = true;
				if ((object)c.owner != null)
					c.owner.components.Remove(c);
			}
			else
			{
				if (obj is ScriptableObject)
				{
					Send(obj, "OnDisable", null, false);
					Send(obj, "OnDestroy", null, false);
				}
				obj.isDestroyed = true;
			}
		}

		private static void SendDestroyMessages(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.isDestroyed)
					continue;
				SendDisable(mb);
				mb.StopAllCoroutines();
				if (mb.awoken)
					Send(mb, "OnDestroy", null, false);
			}
			foreach (Transform child in go.transform.children.ToArray())
				SendDestroyMessages(child.owner);
		}

		private static void MarkDestroyed(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray())
				MarkDestroyed(child.owner);
			foreach (Component c in go.components)
			{
				c.isDestroyed = true;
				if (c is MonoBehaviour)
					behaviours.Remove((MonoBehaviour)c);
			}
			go.activeState = false;
			go.isDestroyed = true;
			gameObjects.Remove(go);
			loadingObjects.Remove(go);
		}
		#endregion

		#region Instantiate
		/// <summary>A copy of the object: a GameObject with its children and components, fields copied and references inside the copy remapped.</summary>
		internal static Object Clone(Object original)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (source == null && original is Component)
				source = ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			if (source == null)
			{
				Object copy = (Object)CreateInstance(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject)
				{
					Send(copy, "Awake", null, false);
					Send(copy, "OnEnable", null, false);
				}
				return copy;
			}
			GameObject root = CloneHierarchy(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			}
			root.name = source.name + "(Clone)";
			root.sceneName = activeSceneName;
			root.transform.localPosition = source.transform.position;
			root.transform.localRotation = source.transform.rotation;
			if (!IsBuilding)
				ActivateLoading();
			return map[original];
		}

		private static GameObject CloneHierarchy(GameObject source, GameObject parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, true);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.activeSelfState = source.activeSelfState;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null)
			{
				copy.transform.parentTransform = parent.transform;
				parent.transform.children.Add(copy.transform);
				copy.sceneName = parent.sceneName;
			}
			foreach (Component c in source.components)
			{
				if (c is Transform || c.isDestroyed)
					continue;
				map[c] = CreateComponent(c.GetType(), copy);
			}
			foreach (Transform child in source.transform.children)
				CloneHierarchy(child.owner, copy, map);
			return copy;
		}

		/// <summary>
		/// Copies the fields the engine would serialize: for the stand-ins' own types every field not marked
		/// [NonSerialized]; for the project's types public or [SerializeField] fields of serializable types.
		/// </summary>
		private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth = 0)
		{
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = IsEngineType(t);
				foreach (FieldInfo field in t.GetFields(flags))
				{
					if (field.IsNotSerialized || field.IsInitOnly || field.IsLiteral)
						continue;
					if (!engineType && !IsSerializedField(field))
						continue;
					field.SetValue(target, CopyValue(field.GetValue(source), map, depth));
				}
			}
		}

		/// <summary>A type of the stand-ins (namespace UnityEngine, or the Stubs assembly): its state is copied whole.</summary>
		private static bool IsEngineType(Type type)
		{
			if (type.Namespace != null && (type.Namespace == "UnityEngine" || type.Namespace.StartsWith("UnityEngine.")))
				return true;
			return type.Assembly == typeof(Object).Assembly && type.Assembly.GetName().Name == "Stubs";
		}

		private static bool IsSerializedField(FieldInfo field)
		{
			return (field.IsPublic || field.IsDefined(typeof(SerializeField), true)) && IsSerializableType(field.FieldType, true);
		}

		private static bool IsSerializableType(Type type, bool allowCollection)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
				return true;
			if (allowCollection && type.IsArray && type.GetArrayRank() == 1)
				return IsSerializableType(type.GetElementType(), false);
			if (allowCollection && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializableType(type.GetGenericArguments()[0], false);
			if (IsEngineType(type))
				return type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false);
			return IsUserSerializable(type);
		}

		private static bool IsUserSerializable(Type type)
		{
			return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !type.IsGenericType
				&& !typeof(Delegate).IsAssignableFrom(type) && type.Namespace != "System" && (type.Namespace == null || !type.Namespace.StartsWith("System."));
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return null;
			Object obj = value as Object;
			if ((object)obj != null)
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string)
				return value;
			if (type.IsArray && type.GetArrayRank() == 1)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
					copy.SetValue(CopyValue(source.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList source = (IList)value;
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in source)
					copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			if (depth < 7 && !IsEngineType(type) && IsUserSerializable(type))
			{
				object copy = type.IsValueType ? RuntimeHelpers.GetUninitializedObject(type) : CreateInstance(type);
				CopyFields(value, copy, map, depth + 1);
				return copy;
			}
			return value;
		}
		#endregion

		#region Scenes and resources
		/// <summary>The registered resource, or null.</summary>
		internal static Object LoadResource(string path)
		{
			Object asset;
			return path != null && resources.TryGetValue(path, out asset) && asset != null ? asset : null;
		}

		/// <summary>Queues the registered scene builder for the start of the next frame.</summary>
		internal static AsyncOperation LoadScene(string name, bool additive)
		{
			AsyncOperation operation = new AsyncOperation();
			if (name == null || !scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered (EngineHost.RegisterScene).");
				operation.Complete();
				return operation;
			}
			PendingLoad load = new PendingLoad();
			load.name = name;
			load.additive = additive;
			load.operation = operation;
			pendingLoads.Add(load);
			return operation;
		}

		/// <summary>Destroys the root objects of a loaded scene; false when it is not loaded.</summary>
		internal static bool UnloadScene(string name)
		{
			if (name == null || !loadedScenes.Remove(name))
				return false;
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (!go.isDestroyed && go.sceneName == name && (object)go.transform.parentTransform == null)
					DestroyNow(go);
			}
			return true;
		}

		private static void RunPendingLoads()
		{
			while (pendingLoads.Count > 0)
			{
				PendingLoad load = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				if (!load.additive)
				{
					foreach (GameObject go in gameObjects.ToArray())
					{
						if (!go.isDestroyed && go.sceneName != DontDestroySceneName && (object)go.transform.parentTransform == null)
							DestroyNow(go);
					}
					loadedScenes.Clear();
					activeSceneName = load.name;
				}
				loadedScenes.Add(load.name);
				buildDepth++;
				string previous = buildingSceneName;
				buildingSceneName = load.name;
				try
				{
					scenes[load.name]();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				finally
				{
					buildingSceneName = previous;
					buildDepth--;
				}
				if (!IsBuilding)
					ActivateLoading();
				load.operation.Complete();
			}
		}
		#endregion
	}
}
