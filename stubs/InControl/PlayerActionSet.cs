// Stand-in for InControl's PlayerActionSet (a set of named actions and two-axis actions).
namespace InControl
{
	/// <summary>
	/// Base of an input set: subclasses create their actions in the constructor. Actions read
	/// their bindings when read, so no per-frame update is needed.
	/// </summary>
	public abstract class PlayerActionSet
	{
		#region Methods
		/// <summary>
		/// Makes a named action of this set.
		/// </summary>
		protected PlayerAction CreatePlayerAction(string name)
		{
			return new PlayerAction(name);
		}

		/// <summary>
		/// Makes a direction from four actions of this set.
		/// </summary>
		protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
		{
			return new PlayerTwoAxisAction(negativeX, positiveX, negativeY, positiveY);
		}
		#endregion
	}
}
