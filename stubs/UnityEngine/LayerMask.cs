// Stand-in for UnityEngine.LayerMask (layer names of the project's layer table).
namespace UnityEngine
{
	/// <summary>
	/// A bit mask of layers; the layer names are a fixed table (the engine's built-ins and the project's own).
	/// </summary>
	public struct LayerMask
	{
		private static readonly string[] names =
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Player", "PlayerTriggers", "Dangerous", "GUI"
		};

		/// <summary>The mask bits.</summary>
		public int value { get; set; }

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { LayerMask mask = new LayerMask(); mask.value = value; return mask; }

		/// <summary>The layer's number, or -1 for an unknown name.</summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			return System.Array.IndexOf(names, layerName);
		}

	}
}
