// Stand-in for the Unity engine: Mesh and MeshFilter; a mesh keeps its vertices, triangles (per sub-mesh) and other arrays.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		List<int[]> m_SubMeshes = new List<int[]> { new int[0] };

		public Mesh() { name = ""; }

		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}
		public int subMeshCount { get { return m_SubMeshes.Count; } }

		/// <summary>All triangles (every sub-mesh); setting them makes one sub-mesh.</summary>
		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] s in m_SubMeshes) all.AddRange(s);
				return all.ToArray();
			}
			// The indices are not checked against the vertex count; Unity rejects triangles that
			// point past the vertices with an error.
			set { m_SubMeshes = new List<int[]> { value != null ? (int[])value.Clone() : new int[0] }; }
		}
		/// <summary>
		/// Unlike vertices, these arrays are stored and handed out as they are, so an array a
		/// caller passes in or reads back stays shared with the mesh; Unity's getters and setters
		/// copy.
		/// </summary>
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public Bounds bounds { get; set; }

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_SubMeshes = new List<int[]> { new int[0] };
			normals = new Vector3[0];
			uv = new Vector2[0];
			uv2 = new Vector2[0];
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			bounds = b;
		}

		/// <summary>Vertex normals as the area-weighted sum of the normals of the triangles around each vertex.</summary>
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_Vertices.Length];
			foreach (int[] tris in m_SubMeshes)
				for (int i = 0; i + 2 < tris.Length; i += 3)
				{
					int a = tris[i], b = tris[i + 1], c = tris[i + 2];
					Vector3 face = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
					n[a] += face;
					n[b] += face;
					n[c] += face;
				}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}

		public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { CombineMeshes(combine, mergeSubMeshes, true); }
		/// <summary>This mesh becomes the given meshes together (each moved by its matrix when useMatrices).</summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> verts = new List<Vector3>();
			List<Vector3> norms = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<Vector2> uvs2 = new List<Vector2>();
			List<int[]> subs = new List<int[]>();
			List<int> merged = new List<int>();
			foreach (CombineInstance ci in combine)
			{
				Mesh m = ci.mesh;
				if (m == null) continue;
				int offset = verts.Count;
				Matrix4x4 mat = ci.transform;
				foreach (Vector3 v in m.m_Vertices) verts.Add(useMatrices ? mat.MultiplyPoint(v) : v);
				Vector3[] mn = m.normals;
				for (int i = 0; i < m.m_Vertices.Length; i++)
					norms.Add(i < mn.Length ? (useMatrices ? mat.MultiplyVector(mn[i]).normalized : mn[i]) : Vector3.zero);
				Vector2[] mu = m.uv, mu2 = m.uv2;
				for (int i = 0; i < m.m_Vertices.Length; i++)
				{
					uvs.Add(i < mu.Length ? mu[i] : Vector2.zero);
					uvs2.Add(i < mu2.Length ? mu2[i] : Vector2.zero);
				}
				int first = ci.subMeshIndex >= 0 && ci.subMeshIndex < m.m_SubMeshes.Count ? ci.subMeshIndex : 0;
				int[] src = m.m_SubMeshes[first];
				int[] shifted = new int[src.Length];
				for (int i = 0; i < src.Length; i++) shifted[i] = src[i] + offset;
				if (mergeSubMeshes) merged.AddRange(shifted);
				else subs.Add(shifted);
			}
			m_Vertices = verts.ToArray();
			normals = norms.ToArray();
			uv = uvs.ToArray();
			uv2 = uvs2.ToArray();
			m_SubMeshes = mergeSubMeshes ? new List<int[]> { merged.ToArray() } : (subs.Count > 0 ? subs : new List<int[]> { new int[0] });
			RecalculateBounds();
		}

		/// <summary>
		/// normals, uv and uv2 are not copied, so the copy shares those arrays with the original;
		/// Unity's Instantiate gives the copy its own data.
		/// </summary>
		internal override Object CloneAsset()
		{
			Mesh copy = (Mesh)base.CloneAsset();
			copy.m_Vertices = (Vector3[])m_Vertices.Clone();
			copy.m_SubMeshes = new List<int[]>(m_SubMeshes);
			return copy;
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;
		bool m_Instanced;

		public Mesh sharedMesh
		{
			get { return m_Mesh; }
			set { m_Mesh = value; m_Instanced = false; }
		}
		/// <summary>The filter's own copy of its mesh (made on first use, as Unity does).</summary>
		public Mesh mesh
		{
			get
			{
				if (!m_Instanced && m_Mesh != null)
				{
					m_Mesh = (Mesh)Object.Instantiate(m_Mesh);
					m_Instanced = true;
				}
				return m_Mesh;
			}
			set { m_Mesh = value; m_Instanced = true; }
		}
	}
}
