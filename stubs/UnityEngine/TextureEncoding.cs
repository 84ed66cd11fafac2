// Stand-in for the Unity engine: Texture2D.EncodeToJPG, the texture's pixels written as a baseline JPEG
// (through the JpegLibrary package).
using System;
using System.Buffers;
using JpegLibrary;

namespace UnityEngine
{
	public partial class Texture2D
	{
		/// <summary>The pixels as a JPEG file of quality 75 (Unity's default).</summary>
		public byte[] EncodeToJPG()
		{
			const int quality = 75;
			JpegEncoder encoder = new JpegEncoder();
			encoder.SetQuantizationTable(JpegStandardQuantizationTable.ScaleByQuality(JpegStandardQuantizationTable.GetLuminanceTable(JpegElementPrecision.Precision8Bit, 0), quality));
			encoder.SetQuantizationTable(JpegStandardQuantizationTable.ScaleByQuality(JpegStandardQuantizationTable.GetChrominanceTable(JpegElementPrecision.Precision8Bit, 1), quality));
			encoder.SetHuffmanTable(true, 0);
			encoder.SetHuffmanTable(false, 0);
			encoder.SetHuffmanTable(true, 1);
			encoder.SetHuffmanTable(false, 1);
			encoder.AddComponent(1, 0, 0, 0, 1, 1);
			encoder.AddComponent(2, 1, 1, 1, 1, 1);
			encoder.AddComponent(3, 1, 1, 1, 1, 1);
			encoder.SetInputReader(new YCbCrReader(this));
			ArrayBufferWriter<byte> output = new ArrayBufferWriter<byte>();
			encoder.SetOutput(output);
			encoder.Encode();
			return output.WrittenSpan.ToArray();
		}

		/// <summary>Hands the encoder 8x8 blocks of Y, Cb or Cr, top row first (Unity's row 0 is the bottom one).</summary>
		sealed class YCbCrReader : JpegBlockInputReader
		{
			readonly Texture2D m_Texture;
			readonly Color32[] m_Pixels;

			public YCbCrReader(Texture2D texture)
			{
				m_Texture = texture;
				m_Pixels = texture.GetPixels32();
			}

			public override int Width { get { return m_Texture.width; } }
			public override int Height { get { return m_Texture.height; } }

			public override void ReadBlock(ref short blockRef, int componentIndex, int x, int y)
			{
				int w = m_Texture.width, h = m_Texture.height;
				for (int row = 0; row < 8; row++)
				{
					int py = Math.Min(y + row, h - 1);
					int ty = h - 1 - py;
					for (int col = 0; col < 8; col++)
					{
						int px = Math.Min(x + col, w - 1);
						Color32 c = m_Pixels[ty * w + px];
						float v;
						if (componentIndex == 0) v = 0.299f * c.r + 0.587f * c.g + 0.114f * c.b;
						else if (componentIndex == 1) v = 128f - 0.168736f * c.r - 0.331264f * c.g + 0.5f * c.b;
						else v = 128f + 0.5f * c.r - 0.418688f * c.g - 0.081312f * c.b;
						System.Runtime.CompilerServices.Unsafe.Add(ref blockRef, row * 8 + col) = (short)Math.Clamp((int)Math.Round(v), 0, 255);
					}
				}
			}
		}
	}
}
