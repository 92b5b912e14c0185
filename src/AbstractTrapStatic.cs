/*
 * Abstract base for static player-killing trigger zones; subclasses supply reset, activation
 * start, key handling and their GameObject.
 */
using UnityEngine;

public abstract class AbstractTrapStatic : TriggerZoneBase, IPlayerKiller
{
	#region abstract methods

	public abstract void Reset();

	public abstract void OnActivatedStart();

	public abstract void SetGoogleKey();
	
	public abstract string GetGoogleKey();

	public abstract GameObject GetGameObject();
	
	#endregion
}
