/*
 * Fallback item of a slot: validation forces includeDefaultItemsSprites on, and Include and
 * Exclude set the included flag before raising their signals.
 */
using UnityEngine;
using RenvaTra.InCommon;

public class SwagItemDefault : SwagItem
{
    public const string INCLUDE = "Include";
	public const string EXCLUDE = "Exclude";

    public override void OnValidation(OperationResultHandler pHandler)
    {
        base.OnValidation(pHandler);

        includeDefaultItemsSprites = true;
    }

    public void Include()
    {
        included = true;
        Invoke(INCLUDE);
    }

    public void Exclude()
    {
        included = false;
        Invoke(EXCLUDE);
    }

}
