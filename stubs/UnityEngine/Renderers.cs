// Stand-in for the Unity engine: SkinnedMeshRenderer, LineRenderer, TrailRenderer, ParticleSystem, MaterialPropertyBlock,
// CombineInstance and StaticBatchingUtility; they keep what is set on them (nothing is drawn).
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[0];

		public bool useWorldSpace { get; set; } = true;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;

		public int positionCount
		{
			get { return m_Positions.Length; }
			set { System.Array.Resize(ref m_Positions, value < 0 ? 0 : value); }
		}
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}
		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}
	}

	public class TrailRenderer : Renderer
	{
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
	}

	public class ParticleSystem : Component
	{
	}

	/// <summary>Per-renderer material values; the game only makes and clears one, so it holds nothing.</summary>
	public sealed class MaterialPropertyBlock
	{
		public void Clear() { }
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public int subMeshIndex { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public sealed class StaticBatchingUtility
	{
		/// <summary>Batches the static meshes under the root for drawing; nothing is drawn here, so the objects stay as they are.</summary>
		public static void Combine(GameObject staticBatchRoot) { }
	}
}
