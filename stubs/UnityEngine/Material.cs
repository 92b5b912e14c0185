// Stand-in for UnityEngine.Material, Shader, Texture and Texture2D (assets, no GPU).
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

	/// <summary>A 2D texture (no pixels kept).</summary>
	public sealed class Texture2D : Texture
	{
	}

	/// <summary>A shader, for GL drawing that draws nothing.</summary>
	public class Material : Object
	{
		#region Construction
		/// <summary>From shader source; the shader takes the name written after "Shader".</summary>
		public Material(string contents)
		{
			Match m = Regex.Match(contents ?? "", "Shader\\s*\"([^\"]*)\"");
			shader = Shader.Find(m.Success ? m.Groups[1].Value : "");
		}
		#endregion

		#region Values
		public Shader shader { get; set; }

		/// <summary>Would activate a pass for GL drawing; always succeeds.</summary>
		public bool SetPass(int pass)
		{
			return true;
		}
		#endregion
	}
}
