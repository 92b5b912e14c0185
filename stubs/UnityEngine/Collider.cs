// Stand-in for UnityEngine.Collider and BoxCollider (3D colliders: only the state their callers read and set).
namespace UnityEngine
{
	/// <summary>A 3D collider; the stand-in runs no 3D physics.</summary>
	public class Collider : Component
	{
		/// <summary>Whether the collider takes part in hits.</summary>
		public bool enabled { get; set; } = true;
	}

	/// <summary>A 3D box collider (the touch area of tk2d buttons).</summary>
	public sealed class BoxCollider : Collider
	{
		/// <summary>Local centre of the box.</summary>
		public Vector3 center { get; set; }

		/// <summary>Full size of the box.</summary>
		public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
	}
}
