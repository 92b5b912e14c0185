// Stand-in for Unibill's PurchaseFailureReason (why a purchase failed).
namespace Unibill
{
	/// <summary>
	/// Why a purchase failed.
	/// </summary>
	public enum PurchaseFailureReason
	{
		Unknown,
		BillerUnavailable,
		ItemDoesNotExist,
		PaymentCancelled,
		PaymentDeclined,
		PrerequisitesNotMet,
		RemoteUserUnauthorized,
		UserCancelled
	}
}
