/*
 * An abstract pair of hide and show operations for components to implement.
 */
using UnityEngine;

public abstract class SwagItemHiderShower : MonoBehaviour
{
    public abstract void Hide();
    public abstract void Show();
}
