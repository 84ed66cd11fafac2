// Stand-in for the Unity engine: AssetBundle and AssetBundleRequest. Bundles are read the same plain way as
// Resources: a bundle made from a folder holds each file in it as a TextAsset (named without extension);
// a bundle made from a file (or downloaded bytes) holds that one file as a TextAsset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		readonly List<KeyValuePair<string, Func<TextAsset>>> m_Assets = new List<KeyValuePair<string, Func<TextAsset>>>();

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

		/// <summary>The bundle at the path (a file or a folder), or null when there is none.</summary>
		public static AssetBundle CreateFromFile(string path)
		{
			path = LocalPath(path);
			if (string.IsNullOrEmpty(path)) return null;
			AssetBundle b = new AssetBundle();
			b.name = Path.GetFileNameWithoutExtension(path.TrimEnd('/', '\\'));
			if (Directory.Exists(path))
			{
				foreach (string f in Directory.GetFiles(path))
				{
					string file = f;
					b.m_Assets.Add(new KeyValuePair<string, Func<TextAsset>>(Path.GetFileNameWithoutExtension(file), () => new TextAsset(File.ReadAllBytes(file))));
				}
				return b;
			}
			if (!File.Exists(path)) return null;
			b.m_Assets.Add(new KeyValuePair<string, Func<TextAsset>>(b.name, () => new TextAsset(File.ReadAllBytes(path))));
			return b;
		}

		internal static AssetBundle FromBytes(string name, byte[] bytes)
		{
			AssetBundle b = new AssetBundle();
			b.name = name;
			b.m_Assets.Add(new KeyValuePair<string, Func<TextAsset>>(name, () => new TextAsset(bytes)));
			return b;
		}

		static TextAsset Make(KeyValuePair<string, Func<TextAsset>> entry)
		{
			TextAsset t = entry.Value();
			t.name = entry.Key;
			return t;
		}

		public Object Load(string name, Type type)
		{
			if (m_Destroyed || type == null || !type.IsAssignableFrom(typeof(TextAsset))) return null;
			string shortName = Path.GetFileNameWithoutExtension(name ?? "");
			foreach (KeyValuePair<string, Func<TextAsset>> e in m_Assets)
				if (string.Equals(e.Key, name, StringComparison.OrdinalIgnoreCase) || string.Equals(e.Key, shortName, StringComparison.OrdinalIgnoreCase))
					return Make(e);
			return null;
		}

		public Object[] LoadAll() { return LoadAll(typeof(Object)); }
		public Object[] LoadAll(Type type)
		{
			List<Object> list = new List<Object>();
			if (!m_Destroyed && type != null && type.IsAssignableFrom(typeof(TextAsset)))
				foreach (KeyValuePair<string, Func<TextAsset>> e in m_Assets) list.Add(Make(e));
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
