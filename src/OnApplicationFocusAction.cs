/*
 * Passes focus gained or lost to the onFocus callback, but only outside the editor.
 */
using UnityEngine;
using System;

public class OnApplicationFocusAction : MonoBehaviour {
    public Action<bool> onFocus;

    void OnApplicationFocus ( bool focus ) {
        if ( onFocus != null && !Application.isEditor ) {
            onFocus( focus );
        }
    }
}
