// Stand-in for 2D Toolkit's tk2dUICamera (marks a camera that takes UI input; only its enabled flag is used).
using UnityEngine;

/// <summary>
/// Marks a camera whose UI items take input; the game switches it through enabled.
/// </summary>
public class tk2dUICamera : MonoBehaviour
{
}
