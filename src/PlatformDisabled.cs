/*
 * Deactivates its whole game object on Awake when disabledOn is set to PS4.
 */
using UnityEngine;

public class PlatformDisabled : MonoBehaviour
{
	[SerializeField]
	private Platform disabledOn;

	private void Awake()
	{
        if (disabledOn == Platform.PS4) {
            gameObject.SetActive(false);
        }
	}

	private enum Platform
	{
		Mobile,
        PS4
	}
}
