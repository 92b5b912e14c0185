// Stand-in for InControl's InputDevice (named by the first commit's InControl interfaces; no device exists).
namespace InControl
{
	/// <summary>
	/// A game pad. The stand-in has none; the type is here for the interfaces that name it.
	/// </summary>
	public class InputDevice
	{
	}
}
