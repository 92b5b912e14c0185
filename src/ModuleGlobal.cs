/*
 * An application module that, during Setup, looks up the first metronome tick signal attribute in
 * its database and exposes it through a field hidden from the inspector.
 */
using RenvaTra.Signals;
using RenvaTra.Applications;
using RenvaTra.Globalization;
using RenvaTra.InCommon;

public class ModuleGlobal : ApplicationModule {
    public const string MODULE_NAME = "ModuleGlobal";

    [UnityEngine.HideInInspector]
    public SignalMetronomeTick signalMetronomeTick;
    
    public override void Setup() {
        signalMetronomeTick = database.GetFirstAttribute<SignalMetronomeTick>();
    }
}
