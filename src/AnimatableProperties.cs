/*
 * Keeps a tk2dBaseSprite's color in step with the public color field. OnEnable builds the observer
 * list and calls Init, which copies the sprite's current color into the field. Each Update then
 * writes the field back to the sprite when the two differ. ExecuteInEditMode makes this run in the
 * editor as well.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class AnimatableProperties : MonoBehaviour
{
	#region Data (Consider as private)
	tk2dBaseSprite _sprite;

	#endregion

	#region Data (Consider as public)
	public Color color;

	[Serializable]
	public class PropertyObserver<DataType, TargetType> : IPropertyObserver
	{
		[SerializeField]
		public object target { get; set; }
		public Func<DataType, DataType, bool> compare;
		public Func<TargetType, DataType> get;
		public Action<DataType, TargetType> set;
		public Func<DataType> getSource;
		public Action<DataType> setSource;

		/// <summary>
		/// Data flows from the source to the target: getSource supplies the wanted value, and it is
		/// written only when the target's current value differs by Equals.
		/// </summary>
		public void Update()
		{
			if (!get((TargetType)target).Equals(getSource()))
			{
				set(getSource(), (TargetType)target);
			}
		}

		public void Init()
		{
			// Seeds the source from the target so the first Update finds no difference and does
			// not overwrite the sprite with the field's old value.
			setSource(get((TargetType)target));
		}
	}
	[Serializable]
	public class FloatProperty : PropertyObserver<float, tk2dBaseSprite>
	{
	}

	[Serializable]
	public class ColorProperty : PropertyObserver<Color, tk2dBaseSprite>
	{
	}

	[Serializable]
	public class Vector3Property : PropertyObserver<Vector3, tk2dBaseSprite>
	{
	}

	public interface IPropertyObserver
	{
		object target { get; set; }
		void Init();
		void Update();
	}

	protected IPropertyObserver[] allProperties;

	#endregion

	public ColorProperty colorWatcher;
	public Vector3Property scaleWatcher;

	#region Monomethods

	void OnEnable ()
	{
		_sprite = GetComponent<tk2dBaseSprite>();

        // The array is rebuilt on every enable and Init runs right after. So each time the
        // component is enabled, the field is reset to the sprite's color.
        allProperties = new IPropertyObserver[]
        {
			colorWatcher = new ColorProperty()
			{
				compare = (a, b) => { return a == b; },
				set = (p, target) => { target.color = p; },
				get = target => target.color,
				getSource = () => color,
				setSource = p => color = p,
				target = _sprite
			}
		};

		foreach (var item in allProperties)
		{
			item.Init();
		}

	}

	void Update()
	{
		foreach (var item in allProperties)
		{
			item.Update();
		}
	}

	#endregion
}
