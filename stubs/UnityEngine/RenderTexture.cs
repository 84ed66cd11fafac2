// Stand-in for the Unity engine: RenderTexture; it keeps its size and format (nothing is rendered).
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_Width = width;
			m_Height = height;
			this.depth = depth;
			this.format = format;
		}

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public static RenderTexture active { get; set; }

		public void Release() { }
		/// <summary>Tells the GPU the contents need not be kept; there is no GPU here.</summary>
		public void DiscardContents() { }
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		ARGBHalf = 2,
		ARGB4444 = 5,
		Default = 7
	}
}
