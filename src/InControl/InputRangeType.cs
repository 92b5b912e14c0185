/*
 * Lists the value ranges an input can span; None is the zero default and Everything is last.
 */
using UnityEngine;


namespace InControl
{
	public enum InputRangeType
	{
		None,
		MinusOneToOne,
		ZeroToOne,
		ZeroToMinusOne,
		ZeroToNegativeInfinity,
		ZeroToPositiveInfinity,
		Everything
	}
}
