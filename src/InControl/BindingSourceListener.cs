/*
 * Contract for listeners whose Listen returns a BindingSource for given options and device,
 * alongside Reset.
 */
namespace InControl
{
	public interface BindingSourceListener
	{
		void Reset();
		BindingSource Listen( BindingListenOptions listenOptions, InputDevice device );
	}
}
