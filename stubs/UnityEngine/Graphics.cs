// Stand-in for the Unity engine: Graphics, RenderSettings and AudioListener; settings are kept, nothing is drawn or heard.
namespace UnityEngine
{
	public class Graphics
	{
		/// <summary>Draws source into dest through a material: there is no GPU here, so nothing is drawn.</summary>
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
		public static void BlitMultiTap(Texture source, RenderTexture dest, Material mat, params Vector2[] offsets) { }
	}

	public sealed class RenderSettings
	{
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
