namespace XInputDotNetPure
{
	/// <summary>
	/// Enum defining the player association to a gamepad.
	/// </summary>
	public enum PlayerIndex
	{
		/// <summary>
		/// Specifies the first player.
		/// </summary>
		One = 0,

		/// <summary>
		/// Specifies the second player.
		/// </summary>
		Two = 1,

		/// <summary>
		/// Specifies the third player.
		/// </summary>
		Three = 2,

		/// <summary>
		/// Specifies the fourth player.
		/// </summary>
		Four = 3
	}
}
