// Engine-side helper for the math structs: floats printed as the engine's runtime prints them ("F1": 2.25 -> "2.3").
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Fixed-point formatting as the engine's runtime does it: the float is first taken to 7
	/// significant digits, then rounded half away from zero, and a rounded-away minus sign is
	/// dropped (.NET would print 2.25f with "F1" as "2.2", the engine prints "2.3").
	/// </summary>
	internal static class EngineFormat
	{
		/// <summary>The value with a fixed-point format ("F1"); other formats as .NET prints them.</summary>
		internal static string Float(float value, string format)
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			int digits = 2;
			bool fixedPoint = !string.IsNullOrEmpty(format) && (format[0] == 'F' || format[0] == 'f')
				&& (format.Length == 1 || int.TryParse(format.Substring(1), NumberStyles.None, c, out digits));
			if (!fixedPoint || float.IsNaN(value) || float.IsInfinity(value))
				return value.ToString(format, c);
			decimal d;
			if (!decimal.TryParse(value.ToString("E6", c), NumberStyles.Float, c, out d))
				return value.ToString(format, c);
			d = Math.Round(d, Math.Min(digits, 28), MidpointRounding.AwayFromZero);
			if (d == 0m)
				d = 0m;
			return d.ToString("F" + digits, c);
		}
	}
}
