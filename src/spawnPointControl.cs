/*
 * Creates new copies of enemyTypes at this position, one every timeStep, each sent to destination.
 * Spawn packs its settings in a Vector3: x is the count (floored), y the speed and z the health.
 * For example, (3.7, 2, 50) spawns three enemies with speed 2 and MaxHealth 50.
 */
using UnityEngine;
using System.Collections;

public class spawnPointControl : MonoBehaviour
{

	public float timeStep;

	public GameObject enemyTypes;

	public Transform destination;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Spawn (Vector3 parameters)
	{
		StartCoroutine("Spawner",parameters);
	}

	
	
	private IEnumerator Spawner (Vector3 parametr)
	{
		int NumberofEnemy=Mathf.FloorToInt(parametr.x);
		float Speedofenemy=parametr.y;
		float Hp=parametr.z;
		Debug.Log(parametr);
		
		// i runs from 1 to NumberofEnemy inclusive, so a zero or negative count spawns nothing.
		int i=1;
		while(i<=NumberofEnemy)
		{


			Vector3 instantpos=new Vector3(transform.position.x,transform.position.y,transform.position.z);
			GameObject enemy= Instantiate(enemyTypes,instantpos,Quaternion.identity) as GameObject;
			ZombiScript enemyscript=enemy.GetComponent<ZombiScript>();
			NavMeshAgent navmesh=enemy.GetComponent<NavMeshAgent>();
			navmesh.SetDestination(new Vector3(destination.position.x,destination.position.y,destination.position.z));
			enemyscript.MaxHealth=Hp;
			navmesh.speed=Speedofenemy;
			
			yield return new WaitForSeconds(timeStep);
			i++;
		}
		
	}
	
}
