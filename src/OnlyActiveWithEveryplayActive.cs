/*
 * During play, sets this object active when the settings' IsEnabled differs from invert, after
 * asserting that settings is assigned. In the editor it does nothing.
 */
using UnityEngine;
using RenvaTra.ProgrammableValidation;
public class OnlyActiveWithEveryplayActive : PVMonoBehaviour
{
    [SerializeField] private EveryplaySettings settings;
    [SerializeField]	private bool invert = false;
    protected override void OnValidation(RenvaTra.InCommon.OperationResultHandler pResultHandler)
    {
        if (Application.isPlaying)
        {
            if (AssertNotNull(settings, "settings"))
            {
                gameObject.SetActive(!(settings.IsEnabled == invert));
            }
        }
    }
}
