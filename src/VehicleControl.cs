/*
 * Controls a pooled enemy vehicle or tank that drives to a destination, turns its firing part
 * toward the player, fires two shots, then picks a nearby destination and repeats. MovingControl
 * and FiringControl start each other in turn. recieveDamage lowers health and, at zero, swaps to
 * destroyed meshes, reports score and the enemy count, and starts Death, which later deactivates
 * the object. OnEnable resets state for reuse, and wave and loss events come through static events
 * subscribed in OnEnable and removed in OnDisable.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class VehicleControl : MonoBehaviour
{

	public float Damage;
	public float MaxHealth;
	public Transform player;
	public AudioClip[] SFX;
	public float shootTimestep;
	public float ChanceToMiss;
	public float speed;
	private float health;
	public ParticleSystem Muzel;
	public HUDManager _hudManager;
	public int Score=800;
	private bool dead=false;
	public float destroytTimeAfterDeath=10.0f;
	public string WavemanagerName;
	public float TargetingSpeed;
	public GameObject FiringPart;
	public GameObject Body;
	public Mesh bodyMesh;
	public Mesh firingPartMesh;
	public Mesh DestbodyMesh;
	public Mesh DestfiringPartMesh;
	public Material HealthyMat;
	public Material DestroyMat;
	public GameObject ExplodeAnimationSprite;
	private NavMeshAgent navmesh;
	private AudioSource FiringAudioSource;
	private AudioSource EngineAudioSource;
	private AudioSource BulletImactSFX;
	public SmartWaveManager _smartWaveManager;
	public Vector3 Destination;
	private int IndextOfDestin;
	public bool Tank=false;

	/// <summary>
	/// Each call adds a new 3D AudioSource with linear rolloff out to maxDistance.
	/// </summary>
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
		// SFX order is 0 engine loop, 1 firing, 2 bullet impact, 3 destroyed sound, so the array
		// needs at least four clips.
		EngineAudioSource = AddAudio(SFX[0],true,true,1,100); 
		FiringAudioSource= AddAudio(SFX[1],false,false,1,100);
		BulletImactSFX= AddAudio(SFX[2],false,false,1,100);
	}
	
	void OnEnable()
	{
		SmartWaveManager.OnNextWave += KillForNextWave;
		Player.OnLoos += OnLoos;
		// Restores the healthy meshes, materials and impact clip left over from a previous death.
		GetHealty();
		health=MaxHealth;
		dead=false;
		StopCoroutine("Death");
		// OnEnable runs before Start, so on first activation navmesh is still null and Start
		// launches movement; on later pool reuse this call does.
		if(navmesh!=null)
		{
			StartCoroutine(MovingControl());
		}
	}


	void OnDisable () {
		Player.OnLoos -= OnLoos;
		SmartWaveManager.OnNextWave -= KillForNextWave;
	}

	private void GetHealty()
	{
		BulletImactSFX.clip = SFX[2];
		Body.GetComponent<MeshFilter>().mesh=bodyMesh;
		FiringPart.GetComponent<MeshFilter>().mesh=firingPartMesh;
		Body.GetComponent<Renderer>().material=HealthyMat;
		FiringPart.GetComponent<Renderer>().material=HealthyMat;
		ExplodeAnimationSprite.SetActive(false);
	}
	// Use this for initialization
	void Start ()
	{
		// Int Range excludes the maximum, giving 0 to 9, so VehicleDestination needs at least ten
		// entries.
		IndextOfDestin=UnityEngine.Random.Range(0,10);
		health=MaxHealth;
		navmesh=GetComponent<NavMeshAgent>();
		Destination= SmartWaveManager.VehicleDestination[IndextOfDestin].position;
		StartCoroutine(MovingControl());
	}
	public void recieveDamage (Vector3 parameters)
	{
		health -=parameters.x;
		
		
		// The dead check makes score and enemy decrement happen once, even though hits keep
		// arriving during the Death delay.
		if(health <= 0f &(!dead))
			
		{


			// Later hits fall into the else branch and play this destroyed clip until GetHealty
			// restores SFX[2].
			BulletImactSFX.clip = SFX[3];
			ScoreHUD.ShowPlusScore(Score);
			SmartWaveManager.TotalScore+=Score;
			HUDManager.updateScore();
			dead = true;
			
			navmesh.Stop();

			// Reports one enemy removed, passing the same delay Death waits.
			_smartWaveManager.DecreaseEnemy(destroytTimeAfterDeath,1);
			DestroyFX();
			StartCoroutine("Death");
		}
		else
		{

			BulletImactSFX.Play();
		}

	}

	private void DestroyFX()
	{
		Body.GetComponent<MeshFilter>().mesh=DestbodyMesh;
		FiringPart.GetComponent<MeshFilter>().mesh=DestfiringPartMesh;
		Body.GetComponent<Renderer>().material=DestroyMat;
		FiringPart.GetComponent<Renderer>().material=DestroyMat;
		ExplodeAnimationSprite.SetActive(true);
	}
	
	private void OnLoos()
	{
		StartCoroutine("SoundFadeout");
	}

	private IEnumerator SoundFadeout()
	{
		// Each frame closes about 5×deltaTime of the gap to zero, so volume decays gradually and
		// the loop stops once it drops to 0.1.
		while(EngineAudioSource.volume>0.1)
		{
			
			EngineAudioSource.volume=Mathf.Lerp(EngineAudioSource.volume,0.0f,Time.deltaTime*5);
			yield return null;
		}
	}
	
	private IEnumerator FiringControl ()
	{
		
		bool lookingTarget=false;
		// Turns the firing part a TargetingSpeed×deltaTime fraction toward the player each frame
		// until it points within 3 degrees.
		while(((!lookingTarget)&(!dead)))
		{
			Vector3 direction = player.transform.position - FiringPart.transform.position;
			Quaternion rot = Quaternion.LookRotation(direction);
			FiringPart.transform.rotation=Quaternion.Slerp( FiringPart.transform.rotation,rot,Time.deltaTime*TargetingSpeed);
			if(Vector3.Angle(FiringPart.transform.forward,(player.position - FiringPart.transform.position))<=3)
			{
				lookingTarget=true;			
			}
			yield return null;
		}
		
		int counter=0;
		// counter runs 0 and 1, so two shots per stop, each followed by shootTimestep seconds.
		while(((!dead)&(counter<=1)))
		{
			FiringAudioSource.Play();
			Muzel.Play();
			// With ChanceToMiss 0.3 a shot hits when the random value is below 0.7, about 70% of
			// the time.
			if(UnityEngine.Random.value < (1.0f-ChanceToMiss))
			{
				player.SendMessage("recieveDamage",Damage);
				if(Tank==true)
				{
					// TankIndext is a shared static toggled between 0 and 1, so tanks alternate
					// between two sources; tanks play it on hit and miss, other vehicles only on a
					// miss.
					SFXManager.TankBulletSFX[SFXManager.TankIndext].Play();
					SFXManager.TankIndext++;
					if(SFXManager.TankIndext>1)
					{
						SFXManager.TankIndext=0;
					}
				}
			}
			else
			{
				if(Tank==true)
				{
					SFXManager.TankBulletSFX[SFXManager.TankIndext].Play();
					SFXManager.TankIndext++;
					if(SFXManager.TankIndext>1)
					{
						SFXManager.TankIndext=0;
					}
				}
				else
				{
					SFXManager.VehicleMissSFX[SFXManager.VehIndext].Play();
					SFXManager.VehIndext++;
					if(SFXManager.VehIndext>1)
					{
						SFXManager.VehIndext=0;
					}
				}
			}
			
			/**************Shake after firing************/
			counter++;
			bool aftershake=false;
			int sign=1;
			float steps=sign*(1.0f/8f);
			bool pushback=true;
			int shakeCount=0;
			// Only tanks recoil: five frames back along the firing part's forward axis by 1/8 unit
			// each, then five frames forward, ending where they started.
			while (!aftershake& Tank==true)
			{
				
				if((shakeCount<5)&pushback==true)
				{
					transform.position+=(FiringPart.transform.forward*steps)*-1;
					shakeCount++;
				}
				else
				{
					pushback=false;
					transform.position+=(FiringPart.transform.forward*steps)*1;
					shakeCount--;
					if(shakeCount<=0)
					{
						aftershake=true;
					}
				}
				yield return null;
			}
			/*************End Shake************************/
			
			
			yield return new WaitForSeconds(shootTimestep);
		}
		/*################Searching For next destination################*/
		if(!dead)
		{
			// Moves on to a destination near the current one, and the cycle starts again.
			Destination=nextVehicleDestination(IndextOfDestin).position;
			StartCoroutine(MovingControl());
		}
		
	}

	/// <summary>
	/// Picks a random rank within maxRange of currentRank, narrowing the range at either end of
	/// VehicleDestination. Example with length 10 and maxRange 2: rank 1 gives 0 to 3, rank 5 gives
	/// 3 to 7, rank 8 gives 6 to 9.
	/// </summary>
	public Transform nextVehicleDestination(int currentRank)
	{
		int nextRank=currentRank;
		if(currentRank>=SmartWaveManager.maxRange & currentRank<= (SmartWaveManager.VehicleDestination.Length-1-SmartWaveManager.maxRange))
		{
			nextRank=(currentRank+UnityEngine.Random.Range(-SmartWaveManager.maxRange,SmartWaveManager.maxRange+1)) ;
		}
		if (currentRank<SmartWaveManager.maxRange)
		{
			nextRank=(currentRank+UnityEngine.Random.Range(-currentRank,SmartWaveManager.maxRange+1)) ;
		}
		if (currentRank> (SmartWaveManager.VehicleDestination.Length-1-SmartWaveManager.maxRange))
		{
			nextRank=(currentRank+UnityEngine.Random.Range(-SmartWaveManager.maxRange,SmartWaveManager.VehicleDestination.Length-currentRank)) ;
		}
		// The rank is saved before clamping; the clamp only limits which transform is returned.
		IndextOfDestin=nextRank;
		nextRank=Mathf.Clamp(nextRank,0,SmartWaveManager.VehicleDestination.Length-1);
		return SmartWaveManager.VehicleDestination[nextRank];
		
	}
	
	private IEnumerator MovingControl()
	{
		bool arived=false;
		StopCoroutine(FiringControl());

		navmesh.SetDestination(Destination);
		navmesh.Resume();
		if(! EngineAudioSource.isPlaying)
		{
			EngineAudioSource.Play();
		}
		navmesh.SetDestination(Destination);
		
		// remainingDistance is not meaningful until the path is computed, so the distance loop
		// must wait.
		while(navmesh.pathPending)
		{
			yield return null;
		}
		
		while (navmesh.remainingDistance > navmesh.stoppingDistance)
		{
			// Engine pitch eases toward 1.25 while driving.
			EngineAudioSource.pitch=Mathf.Lerp( EngineAudioSource.pitch,1.25f,Time.deltaTime);
			yield return null;
		}

		navmesh.Stop();
		float velocity=navmesh.velocity.magnitude;
		// Waits after Stop until the agent has fully halted before resetting pitch and starting to
		// fire.
		while (velocity!=0)
		{
			
			EngineAudioSource.pitch=Mathf.Lerp( EngineAudioSource.pitch,1.25f,velocity);
			yield return null;
			velocity=navmesh.velocity.magnitude;
		}
		
		arived=true;
		
		EngineAudioSource.pitch=1;
		if(arived)
		{
			StartCoroutine(FiringControl());
		}
		
	}

	/// <summary>
	/// Counts the kill, stops engine and agent, waits destroytTimeAfterDeath, then deactivates the
	/// object and parks it at a fixed position for pool reuse.
	/// </summary>
	private IEnumerator Death()
	{
		debug.numberofKill++;
		debug.LastDead=name;

		EngineAudioSource.Stop();
		navmesh.Stop();
		yield return new WaitForSeconds(destroytTimeAfterDeath);
		this.gameObject.SetActive(false);
		transform.position=new Vector3( 124.9f,-96.8f,56.0f);
	}

	/// <summary>
	/// Removes the vehicle at once when a new wave starts, with no score or death count.
	/// </summary>
	private void KillForNextWave()
	{ 
		this.gameObject.SetActive(false);
		transform.position=new Vector3( 124.9f,-96.8f,56.0f);
	}
}
