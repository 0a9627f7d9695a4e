// Stand-in for the Unity engine's Material and Shader: a material keeps its shader and the properties set on it; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

		// The renderer whose own copy this is (set by Renderer.material), else null.
		internal Renderer owner;

		public Shader shader;

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
			vectors = new Dictionary<string, Vector4>(source.vectors);
		}

		public Color color
		{
			get
			{
				Color c;
				return colors.TryGetValue("_Color", out c) ? c : Color.white;
			}
			set { colors["_Color"] = value; }
		}

		public Texture mainTexture
		{
			get
			{
				Texture t;
				return textures.TryGetValue("_MainTex", out t) ? t : null;
			}
			set { textures["_MainTex"] = value; }
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
		public void SetVector(string propertyName, Vector4 value) { vectors[propertyName] = value; }

		// Selects a shader pass for drawing; there is no drawing here.
		public void SetPass(int pass)
		{
		}
	}

	public class Shader : Object
	{
		static Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		// A blank shader of that name, the same one for every call with the name.
		public static Shader Find(string name)
		{
			Shader s;
			if (!found.TryGetValue(name, out s) || s == null)
			{
				s = new Shader();
				s.name = name;
				found[name] = s;
			}
			return s;
		}
	}
}
