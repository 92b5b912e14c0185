/*
 * Gathers the parts beneath this object and passes each call on to all of them: applying to a rig,
 * hiding, showing, or destroying them together with itself.
 */
using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

public class SwagItemPartCollection : PVMonoBehaviour
{
    SwagItemPart[] parts;
    
    protected override void OnValidation(OperationResultHandler pResultHandler)
    {
        // Inactive children are included; parts stays null until validation has run, which the
        // other methods rely on.
        parts = GetComponentsInChildren<SwagItemPart>( true );
    }

    public void Apply( SwagRig rig )
    {
        for( int i = 0; i < parts.Length; i++ ) {
            parts[i].Apply( rig );
        }
    }

    public void Remove()
    {
        for( int i = 0; i < parts.Length; i++ ) {
            Destroy( parts[i].gameObject );
            parts[i] = null;
        }

        Destroy( gameObject );
    }

    public void Hide()
    {
        for( int i = 0; i < parts.Length; i++ ) {
            parts[i].Hide();
        }
    }

    public void Show()
    {
        for( int i = 0; i < parts.Length; i++ ) {
            parts[i].Show();
        }
    }
}
