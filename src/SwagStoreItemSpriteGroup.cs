/*
 * Holds an inspector-assigned array of tk2d sprites, and its validation performs no checks.
 */
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.Signals;
using RenvaTra.InCommon;

public class SwagStoreItemSpriteGroup : PVMonoBehaviour 
{
	public tk2dSprite[] sprites;
	
	protected override void OnValidation (OperationResultHandler pResultHandler)
	{
	}
}
