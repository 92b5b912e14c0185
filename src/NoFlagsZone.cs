/*
 * Registers itself with a FlagPlacer on any collider entering this trigger and unregisters on
 * exit, blocking flag placement while inside.
 */
using UnityEngine;

public class NoFlagsZone : MonoBehaviour 
{
	void OnTriggerEnter2D(Collider2D other)
	{
		FlagPlacer flagPlacer = other.GetComponent<FlagPlacer>();

		if(flagPlacer != null)
		{
			flagPlacer.AddDissabler(this);
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		FlagPlacer flagPlacer = other.GetComponent<FlagPlacer>();
		
		if(flagPlacer != null)
		{
			flagPlacer.RemoveDissabler(this);
		}
	}
}
