/*
 * Lists the kinds of binding source; None is first, so it is the zero default.
 */
using UnityEngine;


namespace InControl
{
	public enum BindingSourceType
	{
		None,
		DeviceBindingSource,
		KeyBindingSource,
		MouseBindingSource,
		UnknownDeviceBindingSource
	}
}
