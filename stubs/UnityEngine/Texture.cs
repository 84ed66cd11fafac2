// Stand-in for the Unity engine: Texture and Texture2D; they keep their size, pixels and settings (nothing is drawn).
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public partial class Texture2D : Texture
	{
		Color32[] m_Pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = new Color32[Math.Max(0, width * height)];
		}

		/// <summary>A texture of a PNG file's size (read from its header); its pixels stay blank.</summary>
		internal static Texture2D FromPng(byte[] png)
		{
			return new Texture2D(png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19], png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23], TextureFormat.RGBA32, false);
		}

		internal Color32[] GetPixels32() { return (Color32[])m_Pixels.Clone(); }
		public void Apply() { }
		/// <summary>Reading pixels back from the screen: there is no screen here, so the area stays as it is.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
	}

	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4
	}
}
