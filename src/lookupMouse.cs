using UnityEngine;

/// <summary>
/// Mouse look; the death cut-scene turns it off through enabled.
/// </summary>
public class lookupMouse : MonoBehaviour
{
}
