/*
 * Turns each prefab field into a static array of inactive copies when the component wakes, so any
 * script can reach the pools through the statics without a reference. Awake reassigns every array
 * and zeroes both indices, so each new instance replaces the earlier pools.
 */
using UnityEngine;

/// <summary>
/// Object pools for enemies, rockets and effects, filled in Awake with inactive copies of the
/// prefabs. The pool slices are handed out by SmartWaveManager.
/// </summary>
public class PullManager : MonoBehaviour
{
	public static GameObject[] InfantryPull;
	public static GameObject[] VehiclePull;
	public static GameObject[] TankPull;
	public static GameObject[] RocketPull;
	public static GameObject[] ExplosionPull;
	public static GameObject[] BloodPull;
	public static GameObject[] MetalImpactPull;
	public static GameObject[] ImpactPull;
	public static int RocketIndex;
	public static int ExplosionIndexControll;

	public GameObject Infantry, Vehicle, Tank, Rocket, Explosion, Blood, MetalImpact, Impact;
	public int InfantryCount = 15, VehicleCount = 6, TankCount = 3, RocketCount = 3, ExplosionCount = 3;
	public int BloodCount = 3, MetalImpactCount = 3, ImpactCount = 5;

	void Awake ()
	{
		InfantryPull = Fill(Infantry, InfantryCount);
		VehiclePull = Fill(Vehicle, VehicleCount);
		TankPull = Fill(Tank, TankCount);
		RocketPull = Fill(Rocket, RocketCount);
		ExplosionPull = Fill(Explosion, ExplosionCount);
		BloodPull = Fill(Blood, BloodCount);
		MetalImpactPull = Fill(MetalImpact, MetalImpactCount);
		ImpactPull = Fill(Impact, ImpactCount);
		// The indices reset together with the arrays they count through.
		RocketIndex = 0;
		ExplosionIndexControll = 0;
	}

	GameObject[] Fill (GameObject prefab, int count)
	{
		GameObject[] pool = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			pool[i] = Instantiate(prefab, transform.position, Quaternion.identity) as GameObject;
			// Copies are named after the prefab plus their index; a prefab named Infantry with
			// count 15 yields Infantry 0 to Infantry 14.
			pool[i].name = prefab.name + " " + i;
			// Each copy starts inactive. A count of zero gives an empty array.
			pool[i].SetActive(false);
		}
		return pool;
	}
}
