using RenvaTra.Signals;

/// <summary>
/// Receives the metronome's tick signal.
/// </summary>
public interface ITickReceiver
{
	#region Members

	/// <summary>
	/// Called on every tick of the signal it listens to.
	/// </summary>
	void OnTick(SignalObject signal);

	#endregion
}
