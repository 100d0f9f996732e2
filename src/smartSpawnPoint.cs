/*
 * Handles Spawn with one sequence per wave. If Infatry.Number is positive it places and configures
 * the single infantryVehicle carrier; it then releases pooled vehicles and afterward tanks, one
 * every timeStep. EnemyProps groups the settings for each type, and its float pool bounds are
 * floored to indices, lower inclusive and upper exclusive.
 */
using UnityEngine;
using System.Collections;

public class smartSpawnPoint : MonoBehaviour
{

	public class EnemyProps
	{
		public float Number;
		public float Speed;
		public float Hp;
		public float Accuricy;
		public float PullLowerIndext;
		public float PullUpperIndext;
	}
	public EnemyProps Infatry=new EnemyProps();
	public EnemyProps Vehicle=new EnemyProps();
	public EnemyProps Tank=new EnemyProps();
	public float timeStep;

	public GameObject[] enemyTypes;

	public Transform[] InfantryDestination;
	public Transform[] VehicleDestination;
	public Transform Player;
	public GameObject infantryVehicle;
	// Use this for initialization
	void Start ()
	{
	
	}
	

	private void Spawn ()
	{
		StartCoroutine("Spawner");
	}
	
	
	private IEnumerator Spawner ()
	{

		float NumberofEnemy=Infatry.Number;
		float Speedofenemy=Infatry.Speed;
		float Hp=Infatry.Hp;
		float accuricy=Infatry.Accuricy;
		
		// The carrier only receives the infantry settings here and releases the soldiers itself
		// once it arrives.
		if(NumberofEnemy>0)
		{
			infantryVehicle.transform.position=transform.position;
			infantryVehicle.SetActive(true);
			VehiclePeopleControl infVehicle=infantryVehicle.GetComponent<VehiclePeopleControl>();
			infVehicle.NumberofInfantry=NumberofEnemy;
			infVehicle.SpeedofInfantry=Speedofenemy;
			infVehicle.HPofInfantry=Hp;
			infVehicle.AccurisyofInfantry=accuricy;
			infVehicle.PullUpperIndext=Infatry.PullUpperIndext;
			infVehicle.PullLowerIndext=Infatry.PullLowerIndext;
		}
		NumberofEnemy=Vehicle.Number;
		Speedofenemy=Vehicle.Speed;
		Hp=Vehicle.Hp;
		accuricy=Vehicle.Accuricy;
		
		// Example: PullLowerIndext 2 and PullUpperIndext 5 release VehiclePull entries 2, 3 and 4.
		int i=Mathf.FloorToInt(Vehicle.PullLowerIndext);
		while(i<Mathf.FloorToInt(Vehicle.PullUpperIndext))
		{

			// Spawn positions vary only along z, within ±4 units.
			Vector3 instantpos=new Vector3(transform.position.x,transform.position.y,transform.position.z+Random.Range(-4.0f,4.0f));
			GameObject enemy=PullManager.VehiclePull[i];
			enemy.transform.position=instantpos;
			enemy.SetActive(true);
			// Vehicles get no destination here; VehicleControl picks its own from
			// SmartWaveManager.VehicleDestination.
			VehicleControl enemyscript=enemy.GetComponent<VehicleControl>();
			NavMeshAgent navmesh=enemy.GetComponent<NavMeshAgent>();
			enemyscript.player=Player;
			
			// Accuracy becomes a miss chance, so 0.8 gives ChanceToMiss 0.2.
			enemyscript.ChanceToMiss=1-Vehicle.Accuricy;
			enemyscript.MaxHealth=Hp;
			navmesh.speed=Speedofenemy;
			
			yield return new WaitForSeconds(timeStep);

			i++;
		}

		// Tanks start only after every vehicle in the slice has been released.
		NumberofEnemy=Tank.Number;
		Speedofenemy=Tank.Speed;
		Hp=Tank.Hp;
		accuricy=Tank.Accuricy;
		i=Mathf.FloorToInt(Tank.PullLowerIndext);
		while(i<Mathf.FloorToInt(Tank.PullUpperIndext))
		{

			Vector3 instantpos=new Vector3(transform.position.x,transform.position.y,transform.position.z+Random.Range(-4.0f,4.0f));
			GameObject enemy=PullManager.TankPull[i];
			enemy.transform.position=instantpos;
			enemy.SetActive(true);
			VehicleControl enemyscript=enemy.GetComponent<VehicleControl>();
			NavMeshAgent navmesh=enemy.GetComponent<NavMeshAgent>();
			enemyscript.player=Player;

			enemyscript.ChanceToMiss=1-Tank.Accuricy;
			// Tanks get a random VehicleDestination point plus up to 25 units of ground-plane
			// offset, set on both the agent and the script.
			Vector3 destin=VehicleDestination[Random.Range(0,VehicleDestination.Length)].position;
			Vector2 tolerance=(25.0f)*Random.insideUnitCircle;

			destin=destin+new Vector3(tolerance.x,0,tolerance.y);
			navmesh.SetDestination(destin);
			enemyscript.Destination=destin;
			enemyscript.MaxHealth=Hp;
			navmesh.speed=Speedofenemy;
			
			yield return new WaitForSeconds(timeStep);
			i++;
		}
	}
}
