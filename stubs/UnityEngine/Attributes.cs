// Stand-in for the UnityEngine attributes the code uses (inspector and editor hints; no effect except RequireComponent on AddComponent).
using System;

namespace UnityEngine
{
	/// <summary>Makes a private field serialized (Instantiate copies it).</summary>
	public sealed class SerializeField : Attribute { }

	/// <summary>Hides a field in the inspector.</summary>
	public sealed class HideInInspector : Attribute { }

	/// <summary>Runs the script in edit mode (no editor here).</summary>
	public sealed class ExecuteInEditMode : Attribute { }

	/// <summary>Places the script in the component menu.</summary>
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	/// <summary>Adds a context-menu entry in the inspector.</summary>
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}

	/// <summary>AddComponent adds the named components first when missing.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}

	/// <summary>Base of inspector drawing hints.</summary>
	public abstract class PropertyAttribute : Attribute { }

	/// <summary>Shows a number as a slider between min and max.</summary>
	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	/// <summary>A heading above a field in the inspector.</summary>
	public sealed class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;

		public HeaderAttribute(string header) { this.header = header; }
	}

	/// <summary>A hover text for a field in the inspector.</summary>
	public sealed class TooltipAttribute : PropertyAttribute
	{
		public readonly string tooltip;

		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}

	/// <summary>Space above a field in the inspector.</summary>
	public sealed class SpaceAttribute : PropertyAttribute
	{
		public SpaceAttribute() { }
		public SpaceAttribute(float height) { }
	}

	/// <summary>A multi-line text field in the inspector.</summary>
	public sealed class MultilineAttribute : PropertyAttribute
	{
		public MultilineAttribute() { }
		public MultilineAttribute(int lines) { }
	}

	/// <summary>A scrollable text area in the inspector.</summary>
	public sealed class TextAreaAttribute : PropertyAttribute
	{
		public TextAreaAttribute() { }
		public TextAreaAttribute(int minLines, int maxLines) { }
	}
}
