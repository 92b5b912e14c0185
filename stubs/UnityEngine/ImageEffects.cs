// Stand-in for UnityStandardAssets.ImageEffects.ColorCorrectionLookup (a colour-grading effect; no rendering).
using System;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	/// <summary>Builds a 3D lookup texture from a 2D strip; here it only keeps the source.</summary>
	public class ColorCorrectionLookup : MonoBehaviour
	{
		/// <summary>The strip last converted.</summary>
		public Texture2D lookupSource;

		/// <summary>Records the strip as the lookup source (the path is an editor detail).</summary>
		public void Convert(Texture2D temp2DTex, string path)
		{
			lookupSource = temp2DTex;
		}
	}
}
