// Stand-in for UnityEngine.Renderer and UnityEngine.MeshRenderer (no drawing: the state callers read).
using System;

namespace UnityEngine
{
	/// <summary>Draws nothing; keeps enabled, sorting, materials and world bounds.</summary>
	public class Renderer : Component
	{
		#region Fields
		bool m_Enabled = true;
		Material[] m_Materials = new Material[0];
		bool m_Instanced;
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

		#region Materials
		/// <summary>The first shared material.</summary>
		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				m_Materials = new Material[] { value };
				m_Instanced = false;
			}
		}

		/// <summary>The shared materials.</summary>
		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set
			{
				m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
				m_Instanced = false;
			}
		}

		/// <summary>This renderer's own copy of the first material (copied on first use).</summary>
		public Material material
		{
			get
			{
				Instance();
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}

		/// <summary>This renderer's own copies of its materials (copied on first use).</summary>
		public Material[] materials
		{
			get
			{
				Instance();
				return sharedMaterials;
			}
			set { sharedMaterials = value; }
		}

		void Instance()
		{
			if (m_Instanced)
				return;
			m_Instanced = true;
			for (int i = 0; i < m_Materials.Length; i++)
			{
				if (m_Materials[i] != null)
				{
					Material copy = new Material(m_Materials[i]);
					copy.name = m_Materials[i].name + " (Instance)";
					m_Materials[i] = copy;
				}
			}
		}
		#endregion
	}

	/// <summary>A renderer for the mesh of the MeshFilter beside it.</summary>
	public class MeshRenderer : Renderer
	{
	}
}
