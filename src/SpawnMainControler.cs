/*
 * Runs a timed list of waves, each sending a Spawn message with a Vector2 of zombie count and
 * enemy type to the spawn point picked through SpawnPointOrder. The arrays are parallel and
 * indexed by wave, so timeStep, NumberOfZombie and enemyType need at least as many entries as
 * SpawnPointOrder.
 */
using UnityEngine;
using System.Collections;

public class SpawnMainControler : MonoBehaviour
{
	public float StartTime;
	public GameObject[] spawnPoint;
	public int[] SpawnPointOrder;
	public float[] timeStep;
	public int[] enemyType;
	public int[] NumberOfZombie;
	private int curentWave=0;
	private float sumTimeStep=0;

	// Use this for initialization
	void Start ()
	{
	StartCoroutine(InitCorutin());

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	private IEnumerator InitCorutin()
	{
		// The first wave waits StartTime plus its own timeStep; with StartTime 5 and timeStep
		// {2,3}, wave 0 spawns at 7 s and wave 1 three seconds later.
		yield return new WaitForSeconds(StartTime+timeStep[curentWave]);
		StartCoroutine(SpawnHandler());
	}

	private IEnumerator SpawnHandler ()
	{

		while(curentWave<=SpawnPointOrder.Length-1)
		{
		Vector2 parameter=new Vector2(NumberOfZombie[curentWave],enemyType[curentWave]);
		spawnPoint[SpawnPointOrder[curentWave]].SendMessage("Spawn",parameter);
		curentWave++;
		// Each wait uses the timeStep of the wave about to spawn, and there is no wait after the
		// last one.
		if(curentWave<=SpawnPointOrder.Length-1)
			yield return new WaitForSeconds(timeStep[curentWave]);
		}
	}
}
