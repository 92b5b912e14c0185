/*
 * Starting state that, once begun, immediately changes to the splash state.
 */
using RenvaTra.Applications;
using RenvaTra.InCommon.StateMachines;
using UnityEngine;

public class StateBoot : ApplicationState
{
    public override void Begin()
    {
        base.Begin();

        ChangeState(new StateSplash());
    }
}
