// Stand-in for Unibill's PurchaseEvent (a completed purchase; never raised, as purchases fail).
namespace Unibill
{
	/// <summary>
	/// A completed purchase. The stand-in never completes one.
	/// </summary>
	public class PurchaseEvent
	{
	}
}
