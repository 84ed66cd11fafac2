// Stand-in for the Unity engine: Shader and Material; a material keeps its shader, colour, textures and named properties.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();

		Shader(string name) { this.name = name; }

		/// <summary>The shader of that name (shaders are not compiled here; each name gives one shader object).</summary>
		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			Shader s;
			// Any non-empty name gives a shader here, made on first request; Unity's Shader.Find
			// gives null for a name with no such shader.
			if (!s_Shaders.TryGetValue(name, out s))
			{
				s = new Shader(name);
				s_Shaders[name] = s;
			}
			return s;
		}

		/// <summary>
		/// Always true in this stub; in Unity the answer depends on whether the shader can run on
		/// the current graphics hardware.
		/// </summary>
		public bool isSupported { get { return true; } }

		public static void SetGlobalFloat(string propertyName, float value) { s_Globals[propertyName] = value; }
	}

	public class Material : Object
	{
		Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}
		public Material(Material source)
		{
			shader = source.shader;
			renderQueue = source.renderQueue;
			m_Properties = new Dictionary<string, object>(source.m_Properties);
			m_Keywords = new List<string>(source.m_Keywords);
			name = source.name;
		}

		public Shader shader { get; set; }

		List<string> m_Keywords = new List<string>();
		public void EnableKeyword(string keyword) { if (!m_Keywords.Contains(keyword)) m_Keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
		public int renderQueue { get; set; } = -1;

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}
		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}
		public Vector2 mainTextureScale
		{
			get { return GetTextureScale("_MainTex"); }
			set { SetTextureScale("_MainTex", value); }
		}

		T Get<T>(string key, T fallback)
		{
			object v;
			return m_Properties.TryGetValue(key, out v) && v is T ? (T)v : fallback;
		}

		/// <summary>
		/// True only after a value was set under that name; Unity's HasProperty answers from the
		/// properties the shader declares, set or not.
		/// </summary>
		public bool HasProperty(string propertyName) { return m_Properties.ContainsKey(propertyName); }
		public void SetColor(string propertyName, Color color) { m_Properties[propertyName] = color; }
		internal Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetFloat(string propertyName, float value) { m_Properties[propertyName] = value; }
		public void SetVector(string propertyName, Vector4 vector) { m_Properties[propertyName] = vector; }
		public void SetTexture(string propertyName, Texture texture) { m_Properties[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetTextureScale(string propertyName, Vector2 scale) { m_Properties[propertyName + "_ST.scale"] = scale; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Properties[propertyName + "_ST.offset"] = offset; }
		public Vector2 GetTextureScale(string propertyName) { return Get(propertyName + "_ST.scale", Vector2.one); }
		public void SetMatrix(string propertyName, Matrix4x4 matrix) { m_Properties[propertyName] = matrix; }

		internal override Object CloneAsset()
		{
			Material copy = (Material)base.CloneAsset();
			copy.m_Properties = new Dictionary<string, object>(m_Properties);
			copy.m_Keywords = new List<string>(m_Keywords);
			return copy;
		}
	}
}
