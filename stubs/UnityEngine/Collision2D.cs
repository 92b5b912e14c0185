// Stand-in for UnityEngine.Collision2D and ContactPoint2D (what a collision message carries).
namespace UnityEngine
{
	/// <summary>One point where two colliders touch.</summary>
	public struct ContactPoint2D
	{
		/// <summary>World position of the contact.</summary>
		public Vector2 point { get; internal set; }

		/// <summary>Surface normal, pointing from the other collider toward the receiver (up when standing on it).</summary>
		public Vector2 normal { get; internal set; }

		/// <summary>The other collider.</summary>
		public Collider2D collider { get; internal set; }
	}

	/// <summary>A contact between two solid colliders, as seen by one of them.</summary>
	public class Collision2D
	{
		/// <summary>The other collider.</summary>
		public Collider2D collider { get; internal set; }

		/// <summary>The other collider's body, or null.</summary>
		public Rigidbody2D rigidbody { get; internal set; }

		/// <summary>Contact points (empty when the contact ends).</summary>
		public ContactPoint2D[] contacts { get; internal set; }

		/// <summary>The other object: its body's object if it has one, else the collider's.</summary>
		public GameObject gameObject
		{
			get { return rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null; }
		}

		/// <summary>Transform of the other object.</summary>
		public Transform transform
		{
			get { GameObject go = gameObject; return go != null ? go.transform : null; }
		}
	}
}
