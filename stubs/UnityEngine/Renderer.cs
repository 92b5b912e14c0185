// Stand-in for UnityEngine.Renderer and UnityEngine.MeshRenderer (no drawing: the state callers read).

namespace UnityEngine
{
	/// <summary>Draws nothing; keeps enabled and world bounds.</summary>
	public class Renderer : Component
	{
		#region Fields
		bool m_Enabled = true;
		#endregion

		#region State
		/// <summary>Shown when true.</summary>
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		/// <summary>
		/// World-space box: the MeshFilter's mesh bounds through the transform, or an empty box at
		/// the position when there is no mesh.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = filter != null ? filter.sharedMesh : null;
				if (mesh == null)
					return new Bounds(transform.position, Vector3.zero);
				Matrix4x4 m = transform.localToWorldMatrix;
				Bounds local = mesh.bounds;
				Vector3 c = local.center, e = local.extents;
				Bounds world = new Bounds(m.MultiplyPoint3x4(c), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
					world.Encapsulate(m.MultiplyPoint3x4(c + corner));
				}
				return world;
			}
		}
		#endregion
	}

	/// <summary>A renderer for the mesh of the MeshFilter beside it.</summary>
	public class MeshRenderer : Renderer
	{
	}
}
