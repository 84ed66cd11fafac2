// Stand-in for the Unity engine: Renderer and its kinds; they keep their materials and flags (nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_SharedMaterials = new Material[0];
		bool m_MaterialsInstanced;

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public int lightmapIndex { get; set; } = -1;
		public Vector4 lightmapTilingOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);
		/// <summary>
		/// Always a zero-size box at the transform's position; Unity's bounds enclose the
		/// renderer's mesh in world space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public Material sharedMaterial
		{
			get { return m_SharedMaterials.Length > 0 ? m_SharedMaterials[0] : null; }
			set
			{
				if (m_SharedMaterials.Length == 0) m_SharedMaterials = new Material[1];
				m_SharedMaterials[0] = value;
				m_MaterialsInstanced = false;
			}
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])m_SharedMaterials.Clone(); }
			set { m_SharedMaterials = value != null ? (Material[])value.Clone() : new Material[0]; m_MaterialsInstanced = false; }
		}

		/// <summary>The renderer's own copies of its materials (made on first use, as Unity does).</summary>
		public Material material
		{
			get
			{
				InstanceMaterials();
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				m_MaterialsInstanced = true;
			}
		}
		public Material[] materials
		{
			get
			{
				InstanceMaterials();
				return (Material[])m_SharedMaterials.Clone();
			}
			set
			{
				sharedMaterials = value;
				m_MaterialsInstanced = true;
			}
		}

		void InstanceMaterials()
		{
			if (m_MaterialsInstanced) return;
			m_MaterialsInstanced = true;
			for (int i = 0; i < m_SharedMaterials.Length; i++)
			{
				Material m = m_SharedMaterials[i];
				if (m == null) continue;
				Material copy = new Material(m);
				copy.name = m.name + " (Instance)";
				m_SharedMaterials[i] = copy;
			}
		}

		internal override Component CloneOnto(GameObject target)
		{
			Renderer copy = (Renderer)base.CloneOnto(target);
			copy.m_SharedMaterials = (Material[])m_SharedMaterials.Clone();
			return copy;
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}
