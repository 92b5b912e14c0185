/*
 * A signal type for metronome ticks that also defines the OneShot name constant.
 */
using UnityEngine;

using RenvaTra.InCommon;
using RenvaTra.Signals;

public class SignalMetronomeTick : SignalObject
{
    public const string ONE_SHOT = "OneShot";
}
