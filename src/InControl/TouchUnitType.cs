/*
 * Selects the unit type, Percent or Pixels; Percent is the zero default.
 */
namespace InControl
{
	public enum TouchUnitType
	{
		Percent,
		Pixels
	}
}
