/*
 * At start, passes the lut texture to this object's ColorCorrectionLookup through Convert.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class ColorCorrectFix : MonoBehaviour
{
	public Texture2D lut;

	// Use this for initialization
	void Start () 
	{

		// Requires a ColorCorrectionLookup on this same GameObject.
		ColorCorrectionLookup colorCorrection = gameObject.GetComponent<ColorCorrectionLookup>();
		colorCorrection.Convert(lut,"");

	}
	
	
}
