// Stand-in for UnityEngine.Mesh and UnityEngine.MeshFilter (geometry data only; bounds for Renderer.bounds).
using System;

namespace UnityEngine
{
	/// <summary>Vertex data and its local bounds.</summary>
	public sealed class Mesh : Object
	{
		#region Fields
		Vector3[] m_Vertices = new Vector3[0];
		#endregion

		#region Data
		/// <summary>A copy of the vertices; setting also recalculates the bounds.</summary>
		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set
			{
				m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0];
				RecalculateBounds();
			}
		}

		/// <summary>Local box around the vertices.</summary>
		public Bounds bounds { get; set; }

		/// <summary>Recomputes bounds from the vertices.</summary>
		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			for (int i = 1; i < m_Vertices.Length; i++)
				b.Encapsulate(m_Vertices[i]);
			bounds = b;
		}
		#endregion
	}

	/// <summary>Holds the mesh its MeshRenderer draws.</summary>
	public sealed class MeshFilter : Component
	{
		/// <summary>The mesh (shared with other filters).</summary>
		public Mesh sharedMesh { get; set; }

		/// <summary>The mesh of this filter.</summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}
}
