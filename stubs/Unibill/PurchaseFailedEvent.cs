// Stand-in for Unibill's PurchaseFailedEvent (a failed purchase's reason).
namespace Unibill
{
	/// <summary>
	/// A failed purchase: why it failed.
	/// </summary>
	public class PurchaseFailedEvent
	{
		#region Properties
		/// <summary>
		/// Why the purchase failed.
		/// </summary>
		public PurchaseFailureReason Reason { get; private set; }
		#endregion

		#region Constructors
		/// <summary>
		/// A failure for this reason.
		/// </summary>
		public PurchaseFailedEvent(PurchaseFailureReason reason)
		{
			Reason = reason;
		}
		#endregion
	}
}
