/*
 * Store entry bound to one SwagItem. Validation renames the GameObject after the item and
 * deactivates it when the item is iosExclusive and the app is not running as an iPhone player.
 */
using RenvaTra;
using RenvaTra.InCommon;
using RenvaTra.Globalization;
using RenvaTra.ProgrammableValidation;

using UnityEngine;

public class SwagItemStoreLink : PVMonoBehaviour
{
    public SwagItem item;
    public SwagStoreItemSpriteGroup itemSpritesGroup;
    public Transform contentRoot;

    protected override void OnValidation(OperationResultHandler pResultHandler)
    {
        AssertNotNull(item, "item");

        if (item != null)
        {
            name = item.name;

            if(item.iosExclusive && Application.platform != RuntimePlatform.IPhonePlayer)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
