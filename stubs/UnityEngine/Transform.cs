// Stand-in for UnityEngine.Transform (position, rotation and scale in a parent/child hierarchy).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Position, rotation and scale of a GameObject, relative to its parent; enumerating it gives the children.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		#region Fields
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		private Vector3 localPositionValue = Vector3.zero;
		private Quaternion localRotationValue = Quaternion.identity;
		private Vector3 localScaleValue = Vector3.one;
		#endregion

		#region Local
		public Vector3 localPosition
		{
			get { return localPositionValue; }
			set { localPositionValue = value; }
		}

		public Quaternion localRotation
		{
			get { return localRotationValue; }
			set { localRotationValue = value; }
		}

		public Vector3 localScale
		{
			get { return localScaleValue; }
			set { localScaleValue = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotationValue.eulerAngles; }
			set { localRotationValue = Quaternion.Euler(value); }
		}
		#endregion

		#region World
		public Vector3 position
		{
			get { return (object)parentTransform == null ? localPositionValue : parentTransform.TransformPoint(localPositionValue); }
			set { localPositionValue = (object)parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue; }
			set { localRotationValue = (object)parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>The world scale (parent scales multiplied, rotation ignored).</summary>
		public Vector3 lossyScale
		{
			// Unlike Unity, which derives lossyScale from the world rotation and scale, this
			// multiplies scales only, so rotated parents with non-uniform scale give other values.
			get { return (object)parentTransform == null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>Local space to world space.</summary>
		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPositionValue, localRotationValue, localScaleValue);
				return (object)parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
			}
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localRotationValue * Vector3.Scale(localScaleValue, point) + localPositionValue;
			return (object)parentTransform == null ? p : parentTransform.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = (object)parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
			p = Quaternion.Inverse(localRotationValue) * (p - localPositionValue);
			return new Vector3(Divide(p.x, localScaleValue.x), Divide(p.y, localScaleValue.y), Divide(p.z, localScaleValue.z));
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		private static float Divide(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}
		#endregion

		#region Hierarchy
		/// <summary>The parent; setting it keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		/// <summary>The topmost parent (itself when it has none).</summary>
		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.parentTransform != null)
					t = t.parentTransform;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		/// <summary>Moves under the parent (null: to the root), keeping the world values when <paramref name="worldPositionStays"/>.</summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if ((object)parent == (object)parentTransform)
				return;
			if ((object)parent != null && parent.IsChildOf(this))
			{
				Debug.LogError("Cannot make '" + name + "' a child of its own child '" + parent.name + "'");
				return;
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			if ((object)parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = parent;
			if ((object)parent != null)
			{
				parent.children.Add(this);
				owner.sceneName = parent.owner.sceneName;
			}
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = (object)parent == null ? Vector3.one : parent.lossyScale;
				localScaleValue = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			EngineHost.RefreshActive(owner);
		}

		public Transform GetChild(int index)
		{
			// An index out of range throws ArgumentOutOfRangeException from the list here, where
			// Unity throws a UnityException about the child being out of bounds.
			return children[index];
		}

		/// <summary>The child at the path "A/B" (inactive ones included), or null.</summary>
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if ((object)next == null)
					return null;
				current = next;
			}
			return current;
		}

		/// <summary>Whether this is the transform or one of its children, at any depth.</summary>
		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; (object)t != null; t = t.parentTransform)
			{
				if ((object)t == (object)parent)
					return true;
			}
			return false;
		}

		/// <summary>The children, in order.</summary>
		public IEnumerator GetEnumerator()
		{
			// The children are copied at the call, so reparenting during a loop does not change
			// what is visited, while Unity's enumerator reads the live children by index.
			return children.ToArray().GetEnumerator();
		}
		#endregion
	}
}
