namespace XInputDotNetPure
{
	/// <summary>
	/// Defines a digital action coming from a button press.
	/// </summary>
	public enum ButtonState
	{
		/// <summary>
		/// The button is pressed.
		/// </summary>
		Pressed,

		/// <summary>
		/// The button is released.
		/// </summary>
		Released
	}
}
