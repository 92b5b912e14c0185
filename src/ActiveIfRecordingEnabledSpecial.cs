/*
 * Activates the object when the enabled flag differs from invert.
 */
using UnityEngine;
public class ActiveIfRecordingEnabledSpecial : HelloEveryplaySubordinate
{
	public override void OnEveryplayEnable(bool enable)
    {
        gameObject.SetActive(!(enable == invert));
    }
}
