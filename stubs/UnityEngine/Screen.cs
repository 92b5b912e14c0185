// Stand-in for UnityEngine.Screen (a fixed 1280x720 screen).
namespace UnityEngine
{
	/// <summary>
	/// The screen: a fixed size.
	/// </summary>
	public static class Screen
	{
		/// <summary>Width in pixels (1280).</summary>
		public static int width { get { return 1280; } }

		/// <summary>Height in pixels (720).</summary>
		public static int height { get { return 720; } }
	}
}
