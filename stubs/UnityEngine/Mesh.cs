// Stand-in for UnityEngine.Mesh and UnityEngine.MeshFilter (geometry data only; bounds for Renderer.bounds).

namespace UnityEngine
{
	/// <summary>A mesh's local bounds.</summary>
	public sealed class Mesh : Object
	{
		#region Data
		/// <summary>Local box around the vertices (set by the host).</summary>
		public Bounds bounds { get; set; }
		#endregion
	}

	/// <summary>Holds the mesh its MeshRenderer draws.</summary>
	public sealed class MeshFilter : Component
	{
		/// <summary>The mesh (shared with other filters).</summary>
		public Mesh sharedMesh { get; set; }
	}
}
