using UnityEngine;

/// <summary>
/// The touch controls; the death cut-scene turns them off through enabled.
/// </summary>
public class tuchControler : MonoBehaviour
{
}
