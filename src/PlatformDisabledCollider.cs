/*
 * On Awake, switches off the attached 3D Collider when disabledOn is PS4; if no Collider is
 * attached, nothing changes.
 */
using UnityEngine;

public class PlatformDisabledCollider : MonoBehaviour
{
	[SerializeField]
	private Platform disabledOn;

	private void Awake()
	{
		if (disabledOn == Platform.PS4) {
            Collider tColl = GetComponent<Collider>();
            if (tColl != null) {
                tColl.enabled = false;
            }
        }
	}

	private enum Platform
	{
		Mobile,
        PS4
	}
}
