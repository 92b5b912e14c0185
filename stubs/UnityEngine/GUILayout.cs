// Stand-in for UnityEngine.GUILayout and GUILayoutOption (immediate-mode GUI; draws nothing).
namespace UnityEngine
{
	/// <summary>
	/// Automatic-layout GUI calls; nothing is drawn.
	/// </summary>
	public static class GUILayout
	{
		/// <summary>A text label: kept in EngineHost.guiLabels for the host.</summary>
		public static void Label(string text, params GUILayoutOption[] options)
		{
			EngineHost.guiLabels.Add(text);
		}
	}

	/// <summary>
	/// A layout option for GUILayout calls.
	/// </summary>
	public sealed class GUILayoutOption
	{
	}
}
