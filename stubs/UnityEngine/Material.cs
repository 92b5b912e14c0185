// Stand-in for UnityEngine.Material, Shader, Texture and Texture2D (assets holding values, no GPU).
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	/// <summary>A shader, known by name only.</summary>
	public sealed class Shader : Object
	{
		/// <summary>The shader of that name (a new one each time).</summary>
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	/// <summary>Base of textures: a size.</summary>
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	/// <summary>A 2D texture of a given size (no pixels kept).</summary>
	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	/// <summary>A shader plus the named values set on it.</summary>
	public class Material : Object
	{
		#region Fields
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		#endregion

		#region Construction
		/// <summary>From shader source; the shader takes the name written after "Shader".</summary>
		public Material(string contents)
		{
			Match m = Regex.Match(contents ?? "", "Shader\\s*\"([^\"]*)\"");
			shader = Shader.Find(m.Success ? m.Groups[1].Value : "");
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		/// <summary>A copy of another material's shader and values.</summary>
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			foreach (KeyValuePair<string, float> p in source.floats) floats[p.Key] = p.Value;
			foreach (KeyValuePair<string, Color> p in source.colors) colors[p.Key] = p.Value;
			foreach (KeyValuePair<string, Texture> p in source.textures) textures[p.Key] = p.Value;
		}
		#endregion

		#region Values
		public Shader shader { get; set; }

		/// <summary>The "_Color" value (white when unset).</summary>
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { Color v; return colors.TryGetValue(name, out v) ? v : Color.white; }
		public void SetTexture(string name, Texture value) { textures[name] = value; }
		public Texture GetTexture(string name) { Texture v; return textures.TryGetValue(name, out v) ? v : null; }

		/// <summary>Would activate a pass for GL drawing; always succeeds.</summary>
		public bool SetPass(int pass)
		{
			return true;
		}
		#endregion
	}
}
