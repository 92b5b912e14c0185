using UnityEngine;
/// <summary>
/// Shows the object while recording is enabled.
/// </summary>
public class ActiveIfRecordingEnabled : HelloEveryplaySubordinate
{
    public override void OnEveryplayEnable(bool enable)
    {
        gameObject.SetActive(enable);
    }
}
