/*
 * Tracks which no-flag zones currently hold this object and raises events only on transitions. The
 * disable event fires when the set goes from empty to non-empty, and the enable event fires when
 * it empties again.
 */
using UnityEngine;
using System.Collections.Generic;
using System; // for Action

public class FlagPlacer : MonoBehaviour {

	public Action onEnableFlagPlacing;
	public Action onDissableFlagPlacing;

	bool dissabled = false;

	/// <summary>
	/// Whether a NoFlagsZone holds the player, so no flag may be placed.
	/// </summary>
	public bool isDissabled { get { return dissabled; } }

	/// <summary>
	/// A zone is ignored if already listed, so it counts once even if entered twice.
	/// </summary>
	List<NoFlagsZone> dissablers = new List<NoFlagsZone>();

	public void ClearDissablers()
	{
		// Removes zones one at a time through RemoveDissabler rather than List.Clear, so the
		// enable event still fires when the last zone goes.
		while(dissablers.Count > 0)
		{
			RemoveDissabler(dissablers[0]);
		}
	}
	
	public void AddDissabler(NoFlagsZone add)
	{
		if(dissablers.Contains(add))
		{
			return;
		}

		dissablers.Add(add);

		if(dissabled == false)
		{
			dissabled = true;

			if(onDissableFlagPlacing != null)
			{
				onDissableFlagPlacing();
			}
		}
	}

	public void RemoveDissabler(NoFlagsZone remove)
	{
		if(dissablers.Contains(remove) == false)
		{
			return;
		}
		
		dissablers.Remove(remove);

		if(dissabled)
		{
			if(dissablers.Count <= 0)
			{ 
				dissabled = false;

				if(onEnableFlagPlacing != null)
				{
					onEnableFlagPlacing();
				}
			}
		}
	}
}
