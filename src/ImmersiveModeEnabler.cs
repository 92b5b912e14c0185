/*
 * Exposes one static method, which returns at once when running in the editor.
 */
using UnityEngine;
using RenvaTra.InCommon;

public static class ImmersiveModeEnabler
{
    static object lockObject = new object();

    public static void HideNavigationBar ()
    {
        if (Application.isEditor)
            return;

    }
}
