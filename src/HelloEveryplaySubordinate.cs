using UnityEngine;
using RenvaTra.ProgrammableValidation;

/// <summary>
/// For including objects in a tree to be managed by the HelloEveryplay instance.
/// </summary>
public abstract class HelloEveryplaySubordinate : PVMonoBehaviour
{
    /// <summary>
    /// This must not be set manually, it is managed by the HelloEveryplay "subordinate manager" instance, which happens at runtime, not in editor.
    /// </summary>
    public HelloEveryplay helloEveryplay;

    [SerializeField] protected bool invert = false;

    /// <summary>
    /// Is called from HelloEveryplay instance upon adding this subordinate.
    /// </summary>
    public abstract void OnEveryplayEnable(bool enable);

    protected override void OnValidation(RenvaTra.InCommon.OperationResultHandler pResultHandler)
    {
        if (Application.isPlaying)
        {
            // Must match HelloEveryplay.TAG. With no such object, nothing registers and the
            // back-reference stays null.
            var helloEveryplayGO = GameObject.FindGameObjectWithTag("HelloEveryplay");
            if (helloEveryplayGO != null)
            {
                helloEveryplayGO.GetComponent<HelloEveryplay>().AddSubordinate(this);
            }
        }              
    }
    
    void OnDestroy()
    {
        if (helloEveryplay != null)
        { 
            helloEveryplay.RemoveSubordinate(this);
        }
    }
}
