using UnityEngine;

/// <summary>
/// On an enemy or vehicle collider: a bullet's hit(damage) goes to the root's recieveDamage, with
/// y = 1 for a head part, as Rocket sends its damage.
/// </summary>
public class HitReceiver : MonoBehaviour
{
	public bool isHead;

	void hit (float damage)
	{
		transform.root.gameObject.SendMessage("recieveDamage", new Vector3(damage, isHead ? 1 : 0, 0), SendMessageOptions.DontRequireReceiver);
	}
}
