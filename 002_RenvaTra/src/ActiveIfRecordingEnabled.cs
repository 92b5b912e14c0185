using UnityEngine;
/// <summary>
/// Shows the object whenever the manager reports any state, because the flag is ignored.
/// </summary>
public class ActiveIfRecordingEnabled : HelloEveryplaySubordinate
{
    public override void OnEveryplayEnable(bool enable)
    {
        gameObject.SetActive(true);
    }
}
