// Stand-in for UnityEngine.Rigidbody2D and ForceMode2D (plain 2D physics, moved by Physics2D.Simulate).
namespace UnityEngine
{
	/// <summary>How AddForce applies its force.</summary>
	public enum ForceMode2D
	{
		/// <summary>A force: changes the velocity by force / mass over the next step.</summary>
		Force = 0,
		/// <summary>An impulse: changes the velocity by force / mass at once.</summary>
		Impulse = 1
	}

	/// <summary>
	/// A body that Physics2D.Simulate moves by its velocity (plus gravity unless kinematic) and stops against solid colliders.
	/// </summary>
	public sealed class Rigidbody2D : Component
	{
		#region fields

		/// <summary>Force gathered by AddForce(Force) for the next step.</summary>
		internal Vector2 pendingForce;

		/// <summary>Whether MovePosition asked for a position at the next step.</summary>
		internal bool hasPendingPosition;

		internal Vector2 pendingPosition;

		#endregion
		#region properties

		/// <summary>Linear velocity in units per second.</summary>
		public Vector2 velocity { get; set; }

		/// <summary>Factor of Physics2D.gravity applied to a dynamic body.</summary>
		public float gravityScale { get; set; } = 1f;

		/// <summary>A kinematic body moves by its velocity only: no gravity, no forces, nothing stops it.</summary>
		public bool isKinematic { get; set; }

		/// <summary>A body that is not simulated neither moves nor collides.</summary>
		public bool simulated { get; set; } = true;

		/// <summary>Mass used by AddForce.</summary>
		public float mass { get; set; } = 1f;

		#endregion
		#region methods

		/// <summary>Adds a force (at the next step) or an impulse (now) to the velocity.</summary>
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (isKinematic)
			{
				return;
			}
			if (mode == ForceMode2D.Impulse)
			{
				velocity = velocity + force * (1f / mass);
			}
			else
			{
				pendingForce = pendingForce + force;
			}
		}

		/// <summary>Puts the body at the given position at the next step.</summary>
		public void MovePosition(Vector2 position)
		{
			hasPendingPosition = true;
			pendingPosition = position;
		}

		#endregion
	}
}
