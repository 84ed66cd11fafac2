// Stand-in for the Unity engine: Resources, loading files from a Resources/ folder: a .prefab file as the
// GameObject it holds (see Prefab.cs), any other as a TextAsset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Resources
	{
		static string s_Root;

		/// <summary>The folder holding Resources/: set it, or the first folder from the working directory
		/// upwards that has a Resources/ folder is used.</summary>
		public static string root
		{
			get
			{
				if (s_Root != null) return s_Root;
				string dir = Directory.GetCurrentDirectory();
				for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) return d.FullName;
				return dir;
			}
			set { s_Root = value; }
		}

		/// <summary>The file Resources/&lt;path&gt;.&lt;any extension&gt;, or null.</summary>
		internal static string FindFile(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string full = Path.Combine(root, "Resources", path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(full);
			string name = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, name + ".*"))
				if (Path.GetFileNameWithoutExtension(f) == name) return f;
			if (File.Exists(full)) return full;
			return null;
		}

		// a prefab is read once; later loads return the same asset, as in Unity
		static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == null) systemTypeInstance = typeof(Object);
			string file = FindFile(path);
			if (file == null) return null;
			if (Path.GetExtension(file) == ".prefab")
			{
				if (!systemTypeInstance.IsAssignableFrom(typeof(GameObject))) return null;
				GameObject prefab;
				if (!s_Prefabs.TryGetValue(file, out prefab) || prefab == null)
				{
					prefab = Prefab.Load(file);
					s_Prefabs[file] = prefab;
				}
				return prefab;
			}
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
			TextAsset asset = new TextAsset(File.ReadAllBytes(file));
			asset.name = Path.GetFileNameWithoutExtension(file);
			return asset;
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		/// <summary>Each asset of that type in the folder Resources/&lt;path&gt; (MoonSharp's script loader
		/// asks for its scripts so, when the Lua stand-in makes its first Script).</summary>
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> assets = new List<Object>();
			string dir = Path.Combine(root, "Resources", path);
			if (Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir))
				{
					Object asset = Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), systemTypeInstance);
					if (asset != null) assets.Add(asset);
				}
			return assets.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			GC.Collect();
			op.SetDone();
			return op;
		}
	}
}
