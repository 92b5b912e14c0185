// Stand-in for InControl's PlayerAction (a named action held through its key and pad bindings).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	/// <summary>
	/// A named action: held while any of its default bindings is held. Keys are read through
	/// UnityEngine.Input, pad controls through InputControlHost; each read compares this frame's
	/// state with the previous frame's.
	/// </summary>
	public class PlayerAction
	{
		#region Data (Consider as private)
		readonly List<Key[]> keyBindings = new List<Key[]>();
		readonly List<InputControlType> controls = new List<InputControlType>();
		#endregion

		#region Properties
		/// <summary>
		/// Name given at creation.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// True while any binding is held.
		/// </summary>
		public bool IsPressed
		{
			get { return ReadHeld(false); }
		}

		/// <summary>
		/// True in the frame the action became held.
		/// </summary>
		public bool WasPressed
		{
			get { return ReadHeld(false) && !ReadHeld(true); }
		}

		/// <summary>
		/// True in the frame the action stopped being held.
		/// </summary>
		public bool WasReleased
		{
			get { return !ReadHeld(false) && ReadHeld(true); }
		}

		/// <summary>
		/// 1 while held, else 0.
		/// </summary>
		public float Value
		{
			get { return IsPressed ? 1f : 0f; }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Made by PlayerActionSet.CreatePlayerAction.
		/// </summary>
		internal PlayerAction(string name)
		{
			Name = name;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Binds a key combination: the action is held while all its keys are held.
		/// </summary>
		public void AddDefaultBinding(params Key[] keys)
		{
			keyBindings.Add(keys);
		}

		/// <summary>
		/// Binds a pad control.
		/// </summary>
		public void AddDefaultBinding(InputControlType control)
		{
			controls.Add(control);
		}

		/// <summary>
		/// True while the action is held.
		/// </summary>
		public static implicit operator bool(PlayerAction action)
		{
			return action != null && action.IsPressed;
		}

		bool ReadHeld(bool lastFrame)
		{
			for (int i = 0; i < controls.Count; i++)
			{
				if (lastFrame ? InputControlHost.WasHeldLastFrame(controls[i]) : InputControlHost.IsHeld(controls[i]))
					return true;
			}
			for (int i = 0; i < keyBindings.Count; i++)
			{
				if (ComboHeld(keyBindings[i], lastFrame))
					return true;
			}
			return false;
		}

		/// <summary>
		/// All keys of the combination held.
		/// </summary>
		static bool ComboHeld(Key[] combo, bool lastFrame)
		{
			if (combo.Length == 0)
				return false;
			for (int i = 0; i < combo.Length; i++)
			{
				KeyCode code = KeyCodeOf(combo[i]);
				if (!(lastFrame ? KeyHeldLastFrame(code) : Input.GetKey(code)))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Held last frame: held now and not pressed this frame, or released this frame.
		/// </summary>
		static bool KeyHeldLastFrame(KeyCode code)
		{
			return Input.GetKey(code) ? !Input.GetKeyDown(code) : Input.GetKeyUp(code);
		}

		static KeyCode KeyCodeOf(Key key)
		{
			return (KeyCode)Enum.Parse(typeof(KeyCode), key.ToString());
		}
		#endregion
	}
}
