/*
 * Handles a Spawn message by placing pooled soldiers from PullManager.InfantryPull,
 * floor(PullLowerIndext) inclusive to floor(PullUpperIndext) exclusive. One soldier appears every
 * timeStep seconds near this transform and is sent to a randomly jittered point from
 * InfantryDestination.
 */
using UnityEngine;
using System.Collections;

public class smartInfantrySpawnPoint : MonoBehaviour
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
	public float timeStep;

	public GameObject enemyTypes;

	public Transform[] InfantryDestination;
	public Transform Player;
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
		int i=Mathf.FloorToInt(Infatry.PullLowerIndext);
		while(i<Mathf.FloorToInt(Infatry.PullUpperIndext))
		{

			// Spawn positions vary only along z, within ±4 units.
			Vector3 instantpos=new Vector3(transform.position.x,transform.position.y,transform.position.z+Random.Range(-4.0f,4.0f));
			GameObject enemy=PullManager.InfantryPull[i];
			enemy.transform.position=instantpos;
			enemy.SetActive(true);
			ZombiScript enemyscript=enemy.GetComponent<ZombiScript>();
			NavMeshAgent navmesh=enemy.GetComponent<NavMeshAgent>();
			enemyscript.player=Player;
			enemyscript.ChanceToMiss=1-Infatry.Accuricy;
			Vector3 destin=InfantryDestination[Random.Range(0,InfantryDestination.Length)].position;
			// Adds up to 18 units of random offset on the ground plane, so soldiers sent to the
			// same point spread out.
			Vector2 tolerance=(18.0f)*Random.insideUnitCircle;

			destin=destin+new Vector3(tolerance.x,0,tolerance.y);
			navmesh.SetDestination(destin);
			enemyscript.Destination=destin;
			enemyscript.MaxHealth=Infatry.Hp;
			navmesh.speed=Infatry.Speed;
			
			yield return new WaitForSeconds(timeStep);
			i++;
		}
		
	}
}
