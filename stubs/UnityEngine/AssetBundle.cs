// Stand-in for the Unity engine: AssetBundle and AssetBundleRequest. A bundle is a folder of asset files, or a
// zip archive of such a folder's contents (what a download brings); the asset named "A&B&C" is the file
// "A/B/C.<ext>" in it. A .prefab file loads as a GameObject (the prefab reader), a .png file as a Texture2D of its
// size, any other file as a TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		// asset name -> (its file, the file's bytes)
		readonly SortedDictionary<string, KeyValuePair<string, Func<byte[]>>> m_Assets =
			new SortedDictionary<string, KeyValuePair<string, Func<byte[]>>>(StringComparer.OrdinalIgnoreCase);

		AssetBundle() { }

		internal static string LocalPath(string pathOrUrl)
		{
			if (pathOrUrl == null) return null;
			if (pathOrUrl.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string p = Uri.UnescapeDataString(pathOrUrl.Substring(7));
				// "file:///C:/x" on Windows, "file:///x" elsewhere
				if (p.Length >= 4 && p[0] == '/' && p[2] == ':') p = p.Substring(1);
				while (p.StartsWith("//")) p = p.Substring(1);
				return p;
			}
			return pathOrUrl;
		}

		// "A/B/C.ext" -> "A&B&C"
		static string AssetName(string relativePath)
		{
			string noExt = relativePath.Substring(0, relativePath.Length - Path.GetExtension(relativePath).Length);
			return noExt.Replace('\\', '/').Trim('/').Replace('/', '&');
		}

		void Add(string relativePath, Func<byte[]> read)
		{
			m_Assets[AssetName(relativePath)] = new KeyValuePair<string, Func<byte[]>>(name + "/" + relativePath.Replace('\\', '/'), read);
		}

		/// <summary>The bundle at the path (a folder, or a zip file), or null when there is none.</summary>
		public static AssetBundle CreateFromFile(string path)
		{
			path = LocalPath(path);
			if (string.IsNullOrEmpty(path)) return null;
			string name = Path.GetFileName(path.TrimEnd('/', '\\'));
			if (Directory.Exists(path))
			{
				AssetBundle b = new AssetBundle();
				b.name = name;
				string root = Path.GetFullPath(path);
				foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
				{
					string file = f;
					b.Add(Path.GetRelativePath(root, file), () => File.ReadAllBytes(file));
				}
				return b;
			}
			return File.Exists(path) ? FromBytes(name, File.ReadAllBytes(path)) : null;
		}

		/// <summary>The bundle held in a zip archive's bytes; null when the bytes are no bundle.</summary>
		internal static AssetBundle FromBytes(string name, byte[] bytes)
		{
			if (bytes == null || bytes.Length < 4 || bytes[0] != 'P' || bytes[1] != 'K') return null;
			AssetBundle b = new AssetBundle();
			b.name = name;
			try
			{
				using (ZipArchive zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read))
					foreach (ZipArchiveEntry e in zip.Entries)
					{
						if (e.FullName.EndsWith("/")) continue;
						MemoryStream data = new MemoryStream();
						using (Stream s = e.Open()) s.CopyTo(data);
						byte[] content = data.ToArray();
						b.Add(e.FullName, () => content);
					}
			}
			catch (InvalidDataException)
			{
				return null;
			}
			return b;
		}

		static Object Make(string name, KeyValuePair<string, Func<byte[]>> entry)
		{
			Object asset = entry.Key.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase)
				? (Object)Prefab.Load(entry.Key, entry.Value())
				: entry.Key.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ? Texture2D.FromPng(entry.Value()) : new TextAsset(entry.Value());
			if ((object)asset != null) asset.name = name.Substring(name.LastIndexOf('&') + 1);
			return asset;
		}

		public Object Load(string name, Type type)
		{
			KeyValuePair<string, Func<byte[]>> entry;
			if (m_Destroyed || name == null || !m_Assets.TryGetValue(name, out entry)) return null;
			Object asset = Make(name, entry);
			return (object)asset != null && (type == null || type.IsInstanceOfType(asset)) ? asset : null;
		}

		public Object[] LoadAll() { return LoadAll(typeof(Object)); }
		public Object[] LoadAll(Type type)
		{
			List<Object> list = new List<Object>();
			if (!m_Destroyed)
				foreach (KeyValuePair<string, KeyValuePair<string, Func<byte[]>>> e in m_Assets)
				{
					Object asset = Make(e.Key, e.Value);
					if ((object)asset != null && (type == null || type.IsInstanceOfType(asset))) list.Add(asset);
				}
			return list.ToArray();
		}

		public AssetBundleRequest LoadAsync(string name, Type type) { return LoadAssetAsync(name, type); }
		internal AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			AssetBundleRequest r = new AssetBundleRequest();
			r.m_Asset = Load(name, type);
			r.SetDone();
			return r;
		}

		/// <summary>Frees the bundle (and, with unloadAllLoadedObjects, marks the objects loaded from it destroyed).</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			m_Assets.Clear();
			m_Destroyed = true;
		}
	}

	public sealed class AssetBundleRequest : AsyncOperation
	{
		internal Object m_Asset;
		public Object asset { get { return m_Asset; } }
	}
}
