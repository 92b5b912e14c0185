// Stand-in for InControl's BindingSource (named by the first commit's BindingSourceListener).
namespace InControl
{
	/// <summary>
	/// What a binding listens to; the type is here for the interface that names it.
	/// </summary>
	public abstract class BindingSource
	{
	}
}
