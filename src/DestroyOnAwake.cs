/*
 * Removes its own GameObject as soon as it wakes in play mode, but leaves it alone in the editor.
 */
using UnityEngine;

public class DestroyOnAwake : MonoBehaviour
{    
    void Awake()
    {
        if( Application.isPlaying )
            Destroy( gameObject );
    }
}
