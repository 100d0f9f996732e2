/*
 * Controls a troop carrier that drives to Destination, then switches from NavMeshAgent to
 * NavMeshObstacle and releases pooled soldiers from a slice of PullManager.InfantryPull, one per
 * second. The first two soldiers are support units sent to the two CoverPlace points, and the rest
 * get a random destination index. Destroying the carrier awards score based on the soldiers still
 * inside and reports that count to the wave manager. OnEnable resets it for pool reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class VehiclePeopleControl : MonoBehaviour
{
	
	public float Damage;
	public float MaxHealth;
	public int Score;
	public Transform player;
	public AudioClip[] SFX;
	public float NumberofInfantry;
	public float SpeedofInfantry;
	public float HPofInfantry;
	public float AccurisyofInfantry;
	public Transform SpawnPoint;
	public float PullUpperIndext;
	public float PullLowerIndext;
	public Transform[] CoverPlace=new Transform[2];
	public HUDManager _hudManager;
	public SmartWaveManager _smartWaveManager;
	private float health;
	private bool dead=false;
	public float destroytTimeAfterDeath=10.0f;
	public GameObject Body;
	public Mesh bodyMesh;
	public Mesh DestbodyMesh;
	public Material HealthyMat;
	public Material DestroyMat;
	public GameObject ExplodeAnimationSprite;
	private NavMeshAgent navmesh;
	private AudioSource EngineAudioSource;
	private AudioSource BulletImactSFX;
	
	public Transform Destination;
	private Animator anim;
	private NavMeshObstacle obsticle;
	private GameObject wavemanager;
	public AudioSource AddAudio (AudioClip clip, bool loop, bool playAwake, float vol,float maxDistance) {
		AudioSource newAudio = gameObject.AddComponent<AudioSource>();
		newAudio.clip = clip; 
		newAudio.loop = loop; 
		newAudio.playOnAwake = playAwake; 
		newAudio.volume = vol; 
		newAudio.maxDistance=maxDistance;
		newAudio.spatialBlend=1;
		newAudio.rolloffMode=AudioRolloffMode.Linear;
		return newAudio; 
	} 
	
	void Awake() { 
		EngineAudioSource = AddAudio(SFX[0],true,true,1,100); 
		BulletImactSFX= AddAudio(SFX[1],false,false,1,100);
	}
	
	void OnEnable()
	{
		SmartWaveManager.OnNextWave+= KillForNextWave;
		GetHealty();
		obsticle=GetComponent<NavMeshObstacle>();
		// Agent and obstacle are toggled so only one is enabled at a time; the obstacle stays off
		// while driving.
		obsticle.enabled=false;
		health=MaxHealth;
		dead=false;
		StopCoroutine("Death");
		if(navmesh!=null)
		{
			StartCoroutine(MovingControl());
		}
	}

	void OnDisable () {
		SmartWaveManager.OnNextWave -= KillForNextWave;
	}

	private void GetHealty()
	{
		BulletImactSFX.clip = SFX[1];
		Body.GetComponent<MeshFilter>().mesh=bodyMesh;
		Body.GetComponent<Renderer>().material=HealthyMat;
		ExplodeAnimationSprite.SetActive(false);
	}
	// Use this for initialization
	void Start ()
	{
		obsticle=GetComponent<NavMeshObstacle>();
		anim=GetComponent<Animator>();
		health=MaxHealth;
		navmesh=GetComponent<NavMeshAgent>();
		navmesh.SetDestination(Destination.position);
		StartCoroutine(MovingControl());
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void recieveDamage (Vector3 parameters)
	{

		health -=parameters.x;

		if(health <= 0f &(!dead))
		{

			BulletImactSFX.clip = SFX[2];
			BulletImactSFX.Play();

			// NumberofInfantry drops as each soldier leaves, so only those still inside count: 4
			// loaded with 1 released gives 3×100+200 = 500.
			Score=Mathf.FloorToInt(NumberofInfantry)*100+200;
			ScoreHUD.ShowPlusScore(Score);
			SmartWaveManager.TotalScore+=Score;
			HUDManager.updateScore();
			dead = true;
			// Stops any further soldiers being released from the wreck.
			StopCoroutine("spawnInfantry");

			// After arrival the agent is disabled, so Stop is called only while it is enabled.
			if(navmesh.enabled)
			{
				navmesh.Stop();
			}

			_smartWaveManager.DecreaseEnemy(destroytTimeAfterDeath,Mathf.FloorToInt(NumberofInfantry));
			DestroyFX();

			// Adds the soldiers still inside to the kill count; Death does not add the carrier
			// itself.
			debug.numberofKill+=Mathf.FloorToInt(NumberofInfantry);
			StartCoroutine("Death");
		}
		else if(health>0)
		{

			// Once health is at or below zero, further hits play nothing.
			BulletImactSFX.Play();
		}
	}
	private void DestroyFX()
	{
		Body.GetComponent<MeshFilter>().mesh=DestbodyMesh;
		Body.GetComponent<Renderer>().material=DestroyMat;
		ExplodeAnimationSprite.SetActive(true);
	}
	private IEnumerator MovingControl()
	{
		navmesh.enabled=true;
		
		navmesh.SetDestination(Destination.position);
		navmesh.Resume();
		if(! EngineAudioSource.isPlaying)
		{
			EngineAudioSource.Play();
		}
		navmesh.SetDestination(Destination.position);
		
		while(navmesh.pathPending)
		{
			yield return null;
		}
		while (navmesh.remainingDistance > navmesh.stoppingDistance)
		{
			EngineAudioSource.pitch=Mathf.Lerp( EngineAudioSource.pitch,1.25f,Time.deltaTime);
			yield return null;
		}
		
		navmesh.Stop();
		float velocity=navmesh.velocity.magnitude;
		while (velocity!=0)
		{
			
			EngineAudioSource.pitch=Mathf.Lerp( EngineAudioSource.pitch,1.25f,velocity);
			yield return null;
			velocity=navmesh.velocity.magnitude;
		}
		
		EngineAudioSource.pitch=1;
		// Once parked, the carrier becomes an obstacle that other agents route around.
		navmesh.enabled=false;
		obsticle.enabled=true;
		StartCoroutine("spawnInfantry");
	}
	
	private IEnumerator spawnInfantry()
	{
		// Opens the door, then waits 2 seconds before the first soldier appears.
		anim.SetTrigger("OpenDoor");

		yield return new WaitForSeconds(2.0f);
		
		EngineAudioSource.Stop();
		// Pool indices run from floor(PullLowerIndext) up to, but not including,
		// floor(PullUpperIndext).
		int i=Mathf.FloorToInt(PullLowerIndext);
		while(i<Mathf.FloorToInt(PullUpperIndext))
		{
			if(!dead)
			{
				NumberofInfantry--;
				PullManager.InfantryPull[i].transform.position=SpawnPoint.position;
				ZombiScript enemyscript=PullManager.InfantryPull[i].GetComponent<ZombiScript>();
				NavMeshAgent infantryNavmesh=PullManager.InfantryPull[i].GetComponent<NavMeshAgent>();
				
				// The first two indices map to CoverPlace[0] and CoverPlace[1], and DetinIndext is
				// set to i plus 4.
				if(i<=Mathf.FloorToInt(PullLowerIndext)+1)
				{
					enemyscript.IsSuport=true;
					enemyscript.Destination=CoverPlace[i-Mathf.FloorToInt(PullLowerIndext)].position;
					enemyscript.DetinIndext=4+i;
				}
				else
				{
					enemyscript.IsSuport=false;
					// Other soldiers get a random index into SmartWaveManager.InfantryDestination.
					enemyscript.DetinIndext=UnityEngine.Random.Range(0,SmartWaveManager.InfantryDestination.Length);
				}
				enemyscript.player=player;
				enemyscript.ChanceToMiss=1-AccurisyofInfantry;
				
				enemyscript.MaxHealth=HPofInfantry;
				infantryNavmesh.speed=SpeedofInfantry;
				// Each soldier is activated only after all its fields are set.
				PullManager.InfantryPull[i].SetActive(true);
				yield return new WaitForSeconds(1.0f);
			}
			i++;
		}
	}
	
	private IEnumerator Death()
	{
		debug.LastDead=name;
		EngineAudioSource.Stop();
		yield return new WaitForSeconds(destroytTimeAfterDeath);
		
		// Restores the driving setup, agent on and obstacle off, before the object returns to the
		// pool.
		navmesh.enabled=true;
		obsticle.enabled=false;
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Removes the carrier at once on a new wave, with no score and no delay.
	/// </summary>
	private void KillForNextWave()
	{
		navmesh.enabled=true;
		obsticle.enabled=false;
		this.gameObject.SetActive(false);
	}
}
