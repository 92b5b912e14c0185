// Stand-in for InControl's PlayerTwoAxisAction (a direction made of four actions).
using UnityEngine;

namespace InControl
{
	/// <summary>
	/// A direction read from four actions: X is right minus left, Y is up minus down.
	/// </summary>
	public class PlayerTwoAxisAction
	{
		#region Data (Consider as private)
		readonly PlayerAction negativeX, positiveX, negativeY, positiveY;
		#endregion

		#region Properties
		/// <summary>
		/// Right minus left, -1 to 1.
		/// </summary>
		public float X
		{
			get { return positiveX.Value - negativeX.Value; }
		}

		/// <summary>
		/// Up minus down, -1 to 1.
		/// </summary>
		public float Y
		{
			get { return positiveY.Value - negativeY.Value; }
		}

		/// <summary>
		/// (X, Y).
		/// </summary>
		public Vector2 Value
		{
			get { return new Vector2(X, Y); }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Made by PlayerActionSet.CreateTwoAxisPlayerAction.
		/// </summary>
		internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
		{
			this.negativeX = negativeX;
			this.positiveX = positiveX;
			this.negativeY = negativeY;
			this.positiveY = positiveY;
		}
		#endregion
	}
}
