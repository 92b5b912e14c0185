// Stand-in for UnityEngine.GL (immediate-mode drawing; every call is a no-op without a GPU).
using System;

namespace UnityEngine
{
	/// <summary>Immediate-mode drawing calls; nothing is drawn.</summary>
	public static class GL
	{
		public const int QUADS = 7;

		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Vertex3(float x, float y, float z) { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadPixelMatrix() { }
	}
}
