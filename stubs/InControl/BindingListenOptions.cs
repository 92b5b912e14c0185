// Stand-in for InControl's BindingListenOptions (named by the first commit's BindingSourceListener).
namespace InControl
{
	/// <summary>
	/// Options for listening for a new binding; the type is here for the interface that names it.
	/// </summary>
	public class BindingListenOptions
	{
	}
}
