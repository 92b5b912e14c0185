// Stand-in for UnityEngine.Animator, AnimatorStateInfo, RuntimeAnimatorController and StateMachineBehaviour (state machine without poses).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The states and transitions an Animator runs (in the engine built in the editor; here filled
	/// by a host or test). Without states any state name is accepted.
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
		/// <summary>A state: its name (without layer), the clip length in seconds and looping.</summary>
		public class State
		{
			public string name;
			public float length = 1f;
			public bool loop;
		}

		/// <summary>
		/// A transition from a state (null: from any state) to another when its parameter holds
		/// (a set trigger or a bool equal to value) and, with hasExitTime, when the state's clip has
		/// played once. Transitions are instantaneous.
		/// </summary>
		public class Transition
		{
			public string from;
			public string to;
			public string parameter;
			public bool value = true;
			public bool hasExitTime;
		}

		/// <summary>The state entered first.</summary>
		public string defaultState = "";
		public List<State> states = new List<State>();
		public List<Transition> transitions = new List<Transition>();
		public List<AnimatorControllerParameter> parameters = new List<AnimatorControllerParameter>();
	}

	/// <summary>The type of a controller's parameter.</summary>
	public enum AnimatorControllerParameterType
	{
		Float = 1
	}

	/// <summary>A controller's parameter: its name and type.</summary>
	public class AnimatorControllerParameter
	{
		public string name;
		public AnimatorControllerParameterType type;
	}

	/// <summary>Information about the animator's current state.</summary>
	public struct AnimatorStateInfo
	{
		internal string shortName;

		/// <summary>True for the state's name or its "Base Layer." path.</summary>
		public bool IsName(string name)
		{
			return name == shortName || name == Animator.BaseLayer + shortName;
		}

		/// <summary>Hash of "Base Layer.&lt;name&gt;".</summary>
		public int fullPathHash { get; internal set; }

		/// <summary>Same as fullPathHash (the older name).</summary>
		public int nameHash { get { return fullPathHash; } }

		/// <summary>Hash of the state name alone.</summary>
		public int shortNameHash { get; internal set; }

		/// <summary>Time in the state over the clip length (1 = played once).</summary>
		public float normalizedTime { get; internal set; }

		/// <summary>Clip length in seconds.</summary>
		public float length { get; internal set; }

		public bool loop { get; internal set; }
	}

	/// <summary>A script on animator states; told when its animator enters or leaves a state.</summary>
	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	/// <summary>
	/// Holds a current state (one layer), its parameters and the time in the state, worked out when
	/// read from Time.time and speed. Play/CrossFade switch at once (no blending); triggers and bools
	/// move it along the controller's transitions. No poses are computed.
	/// </summary>
	public sealed class Animator : Behaviour
	{
		internal const string BaseLayer = "Base Layer.";

		#region Fields
		RuntimeAnimatorController m_Controller;
		string m_State = "";
		float m_AnchorTime;
		float m_AnchorElapsed;
		float m_Speed = 1f;
		bool m_Evaluating;
		readonly HashSet<string> m_Triggers = new HashSet<string>();
		readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		/// <summary>The state machine behaviours of this animator (host-filled); told of every state entered.</summary>
		public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
		#endregion

		#region Setup
		/// <summary>The controller; setting it enters its default state and clears parameters.</summary>
		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set
			{
				m_Controller = value;
				m_Triggers.Clear();
				m_Bools.Clear();
				m_Floats.Clear();
				Enter(value != null ? value.defaultState : "", 0f);
			}
		}

		/// <summary>The controller's parameters (none without a controller).</summary>
		public AnimatorControllerParameter[] parameters
		{
			get { return m_Controller != null ? m_Controller.parameters.ToArray() : new AnimatorControllerParameter[0]; }
		}

		/// <summary>Playback speed multiplier; the time in the state keeps its value when it changes.</summary>
		public float speed
		{
			get { return m_Speed; }
			set
			{
				m_AnchorElapsed = Elapsed();
				m_AnchorTime = Time.time;
				m_Speed = value;
			}
		}

		/// <summary>The behaviours of type T.</summary>
		public T[] GetBehaviours<T>() where T : StateMachineBehaviour
		{
			List<T> found = new List<T>();
			foreach (StateMachineBehaviour b in behaviours)
			{
				T t = b as T;
				if (t != null)
					found.Add(t);
			}
			return found.ToArray();
		}

		/// <summary>CRC-32 of the name, as the engine hashes state and parameter names.</summary>
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return (int)~crc;
		}
		#endregion

		#region States
		/// <summary>Switches to the state; normalizedTime sets where (default: restart unless already there).</summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			string name = Short(stateName);
			if (float.IsNegativeInfinity(normalizedTime) && name == m_State)
				return;
			if (!Exists(name))
			{
				Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName);
				return;
			}
			float start = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * Length(name);
			Enter(name, start);
			Evaluate();
		}

		/// <summary>Switches to the state at once (no blend over the duration).</summary>
		public void CrossFade(string stateName, float transitionDuration)
		{
			Play(stateName, -1, float.NegativeInfinity);
		}

		/// <summary>Switches to the state at once (no blend over the duration).</summary>
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
		{
			Play(stateName, layer, normalizedTime);
		}

		/// <summary>Whether the controller has the state whose name or "Base Layer." path hashes to stateID (one layer, 0).</summary>
		public bool HasState(int layer, int stateID)
		{
			return layer == 0 && m_Controller != null
				&& m_Controller.states.Exists(s => StringToHash(s.name) == stateID || StringToHash(BaseLayer + s.name) == stateID);
		}

		/// <summary>The current state.</summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Evaluate();
			return Info();
		}

		/// <summary>Always false: switches are instantaneous.</summary>
		public bool IsInTransition(int layerIndex)
		{
			Evaluate();
			return false;
		}

		/// <summary>Advances the time in the state by deltaTime (times speed) and applies transitions.</summary>
		public void Update(float deltaTime)
		{
			m_AnchorElapsed += deltaTime * m_Speed;
			Evaluate();
		}
		#endregion

		#region Parameters
		public void SetTrigger(string name)
		{
			m_Triggers.Add(name);
			Evaluate();
		}

		public void ResetTrigger(string name)
		{
			m_Triggers.Remove(name);
		}

		public void SetBool(string name, bool value)
		{
			m_Bools[name] = value;
			Evaluate();
		}

		/// <summary>A bool's value, or whether a trigger is set.</summary>
		public bool GetBool(string name)
		{
			bool v;
			return m_Triggers.Contains(name) || (m_Bools.TryGetValue(name, out v) && v);
		}

		public void SetFloat(string name, float value)
		{
			m_Floats[name] = value;
		}
		#endregion

		#region Machine
		static string Short(string stateName)
		{
			stateName = stateName ?? "";
			return stateName.StartsWith(BaseLayer, StringComparison.Ordinal) ? stateName.Substring(BaseLayer.Length) : stateName;
		}

		RuntimeAnimatorController.State Find(string name)
		{
			if (m_Controller == null)
				return null;
			return m_Controller.states.Find(s => s.name == name);
		}

		bool Exists(string name)
		{
			return m_Controller == null || m_Controller.states.Count == 0 || Find(name) != null;
		}

		float Length(string name)
		{
			RuntimeAnimatorController.State s = Find(name);
			return s != null ? s.length : 1f;
		}

		float Elapsed()
		{
			return m_AnchorElapsed + (Time.time - m_AnchorTime) * m_Speed;
		}

		AnimatorStateInfo Info()
		{
			RuntimeAnimatorController.State s = Find(m_State);
			float length = s != null ? s.length : 1f;
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.shortName = m_State;
			info.fullPathHash = StringToHash(BaseLayer + m_State);
			info.shortNameHash = StringToHash(m_State);
			info.length = length;
			info.loop = s != null && s.loop;
			info.normalizedTime = length > 0f ? Elapsed() / length : 0f;
			return info;
		}

		void Enter(string name, float elapsed)
		{
			AnimatorStateInfo old = Info();
			m_State = name;
			m_AnchorTime = Time.time;
			m_AnchorElapsed = elapsed;
			foreach (StateMachineBehaviour b in behaviours.ToArray())
				b.OnStateExit(this, old, 0);
			AnimatorStateInfo info = Info();
			foreach (StateMachineBehaviour b in behaviours.ToArray())
				b.OnStateEnter(this, info, 0);
		}

		/// <summary>Follows the transitions whose conditions hold (a bounded number per call).</summary>
		void Evaluate()
		{
			if (m_Controller == null || m_Evaluating)
				return;
			m_Evaluating = true;
			try
			{
				for (int step = 0; step < 16; step++)
				{
					RuntimeAnimatorController.Transition t = m_Controller.transitions.Find(Holds);
					if (t == null)
						break;
					float carried = 0f;
					if (t.parameter != null)
						m_Triggers.Remove(t.parameter);
					if (t.hasExitTime)
						carried = Math.Max(0f, Elapsed() - Length(m_State));
					Enter(Short(t.to), carried);
				}
			}
			finally
			{
				m_Evaluating = false;
			}
		}

		bool Holds(RuntimeAnimatorController.Transition t)
		{
			string from = t.from != null ? Short(t.from) : null;
			if (from != null ? from != m_State : Short(t.to) == m_State)
				return false;
			if (t.parameter != null)
			{
				// A set trigger reads as true; an unset bool as false.
				if (GetBool(t.parameter) != t.value)
					return false;
			}
			else if (!t.hasExitTime)
			{
				return false;
			}
			return !t.hasExitTime || Elapsed() >= Length(m_State);
		}
		#endregion
	}
}
