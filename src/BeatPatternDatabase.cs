/*
 * Serializable resource holding a flat boolean pattern, hidden from the inspector, and a measure
 * count; its generate step does nothing and its validation only defers to the base class.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using RenvaTra.ProgrammableResource;
using RenvaTra.InCommon;
using System;

[System.Serializable]
public class BeatPatternDatabase : PRScriptableObject
{
	public const int MAX_MEASURES = 16;

	[HideInInspector]
	public bool[] pattern;

	public static float editorZoomLevel = 1.0f;

	public int measures = 4;

	public override string GenerateButtonTitle ()
	{
		return "Generate";
	}

	public override void OnGenerate (OperationResultHandler pHandler)
	{
	}

	public override void OnValidation (OperationResultHandler pHandler)
	{
		base.OnValidation (pHandler);
	}
}
