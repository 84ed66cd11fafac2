// Stand-in for the Unity engine: WWW, fetching a URL. Local files (file:// or plain paths) are read from disk and,
// as in Unity, reported done on a later frame, never inside the constructor; a local folder is a bundle (see
// AssetBundle). http(s) URLs are fetched with HttpClient in the background; isDone turns true when the data is in.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable, IAsyncDone
	{
		static readonly HttpClient s_Http = new HttpClient();

		readonly string m_Url;
		readonly int m_LocalFrame = -1;
		string m_Folder;
		volatile bool m_Done;
		byte[] m_Bytes;
		string m_Error;
		AssetBundle m_Bundle;

		public WWW(string url)
		{
			m_Url = url;
			if (url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
			{
				Task.Run(async () =>
				{
					try
					{
						using (HttpResponseMessage resp = await s_Http.GetAsync(url).ConfigureAwait(false))
						{
							byte[] data = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
							if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
							m_Bytes = data;
						}
					}
					catch (Exception e)
					{
						m_Error = e.Message;
					}
					m_Done = true;
				});
				return;
			}
			m_LocalFrame = Time.frameCount;
			try
			{
				string path = AssetBundle.LocalPath(url);
				if (Directory.Exists(path)) m_Folder = path;
				else m_Bytes = File.ReadAllBytes(path);
			}
			catch (Exception e)
			{
				m_Error = e is FileNotFoundException || e is DirectoryNotFoundException ? "Couldn't open file " + url : e.Message;
			}
			m_Done = true;
		}

		public bool isDone { get { return m_Done && Time.frameCount > m_LocalFrame; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? m_Error : null; } }
		public byte[] bytes { get { return isDone && m_Bytes != null ? m_Bytes : new byte[0]; } }

		/// <summary>A texture of the image's size (read from a PNG or JPEG header); the pixels are not decoded here.</summary>
		public Texture2D texture
		{
			get
			{
				int w, h;
				if (!ImageSize(bytes, out w, out h)) { w = 8; h = 8; }
				return new Texture2D(w, h, TextureFormat.RGBA32, false);
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && isDone && m_Error == null)
					m_Bundle = m_Folder != null ? AssetBundle.CreateFromFile(m_Folder) : AssetBundle.FromBytes(Path.GetFileName(m_Url ?? ""), m_Bytes);
				return m_Bundle;
			}
		}

		public void Dispose() { }

		public static string UnEscapeURL(string s) { return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' ')); }

		static bool ImageSize(byte[] b, out int w, out int h)
		{
			w = h = 0;
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
			{
				w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
				h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
				return true;
			}
			if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < b.Length)
				{
					if (b[i] != 0xFF) return false;
					byte marker = b[i + 1];
					int len = (b[i + 2] << 8) | b[i + 3];
					if (marker >= 0xC0 && marker <= 0xC3)
					{
						h = (b[i + 5] << 8) | b[i + 6];
						w = (b[i + 7] << 8) | b[i + 8];
						return true;
					}
					i += 2 + len;
				}
			}
			return false;
		}
	}
}
