/*
 * Drives one reusable rifleman enemy through a move, shoot, repeat cycle until it dies.
 * MovingControl walks the NavMeshAgent to a point from SmartWaveManager.InfantryDestination, then
 * stands or crouches, faces the player and starts RifelManFire. RifelManFire fires two shots,
 * picks a nearby point with nextDestination and restarts MovingControl. A lethal recieveDamage
 * awards score and starts Death, which deactivates the object after a delay. OnEnable resets
 * health and the dead flag for the next enable.
 */
using System;
using UnityEngine;
using System.Collections;

public class ZombiScript : MonoBehaviour {

    /// <summary>
    /// Index into SmartWaveManager.InfantryDestination of the current target; nextDestination
    /// rewrites it so MovingControl reads back the same point.
    /// </summary>
    public int DetinIndext;
    public float Damage;
    private float health;
    public float MaxHealth;
    public int Score;
    private Animator anim;
    private bool dead;
    public Transform player;
    public AudioClip[] m16sfx;
    public float shootTimestep;
    public ParticleSystem[] FiringMuzel;
    public float ChanceToMiss;
    private string[] deadState = new[]  {"Die_on_back", "Die_on_belt", "Standing_Death_01" };
    private string[] SitdeadState = new[]  {"Crouch_Death_01","Die_squat"};
    private NavMeshAgent navmesh;
    public float speed;
    /// <summary>
    /// When true, the next MovingControl run keeps the Destination already assigned instead of
    /// reading the table, then clears the flag.
    /// </summary>
    public bool IsSuport;
    public Vector3 Destination;
    public float destroytTimeAfterDeath = 10;

    private AudioSource audio;

    private GameObject wavemanager;


    private bool issiting;
    public HUDManager _hudManager;


    public SmartWaveManager _smartWaveManager;

    void OnEnable()
    {
        SmartWaveManager.OnNextWave += KillForNextWave;
        health = MaxHealth;
        dead = false;
        // On the first enable navmesh is still null because Start has not run yet, and Start
        // launches MovingControl itself; later re-enables restart it here.
        if (navmesh != null)
        {
            StartCoroutine("MovingControl");
        }
        StopCoroutine("Death");
    }

    void OnDisable()
    {
        SmartWaveManager.OnNextWave -= KillForNextWave;
    }

	// Use this for initialization
	void Start () {
	    audio = GetComponent<AudioSource>();
        health = MaxHealth;
	    anim = GetComponent<Animator>();
        dead = false;
        navmesh = GetComponent<NavMeshAgent>();
	    StartCoroutine("MovingControl");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// parameters packs the damage in x, a headshot flag in y and a disarm flag in z, each flag
    /// counting only when exactly 1.
    /// </summary>
    public void recieveDamage(Vector3 parameters)
    {
        health -= parameters.x;
        if (!dead && !issiting)
        {
            anim.SetTrigger("hited");
        }
        else if(!dead && issiting)
        {
            anim.SetTrigger("cruchHit");
        }

        // dead is set inside this block, so only the first lethal hit awards score; later hits
        // still lower health but play no animation.
        if (health <= 0 &!dead)
        {
            StopCoroutine("RifelManFire");
            StopCoroutine("MovingControl");
            int headshot;
            int disarmed;
            if (parameters.y == 1)
            {
                headshot = 100;
                ScoreHUD.specificCongratePush(1);
            }
            else
            {
                headshot = 0;
            }
            if (parameters.z == 1)
            {
                disarmed = 200;
                ScoreHUD.specificCongratePush(0);
            }
            else
            {
                disarmed = 0;
            }
            if ( !ScoreHUD.isShowing )
            {
                // Example: Score 50 with headshot and disarm gives 50 + 100 + 200 = 350, passed to
                // the popup whether it is new or already showing.
                ScoreHUD.ShowPlusScore(Score + headshot + disarmed);
            }
            else
            {
                ScoreHUD.UpdatePlusScore(Score + headshot + disarmed);
            }
            SmartWaveManager.TotalScore += Score + headshot +disarmed;
            HUDManager.updateScore();
            dead = true;
            navmesh.Stop();
            _smartWaveManager.DecreaseEnemy(destroytTimeAfterDeath, 1);
            StartCoroutine("Death");
            
        }

    }
    IEnumerator RifelManFire()
    {
        // Stops any walk still running; the loop then fires at most two shots, shootTimestep
        // seconds apart, ending early on death.
        StopCoroutine("MovingControl");
        int shootCount = 0;
        while(!dead && shootCount<2)
        {
            audio.clip = m16sfx[UnityEngine.Random.Range(0, m16sfx.Length)];
            audio.Play();
            FiringMuzel[0].Play(true);
            // Example: ChanceToMiss 0.25 hits when the roll falls below 0.75, about three shots in
            // four.
            if (UnityEngine.Random.value < (1 - ChanceToMiss))
            {
                player.SendMessage("recieveDamage", Damage);
                      
            }
	            else
	            {
	                SFXManager.InfantryMissSFX[SFXManager.InfIndext].Play();
	                SFXManager.InfIndext++;
	                if (SFXManager.InfIndext > 2)
	                {
	                    SFXManager.InfIndext = 0;
	                }
	            }
            yield return new WaitForSeconds(shootTimestep);
            shootCount++;
        }

        if (!dead)
        {
            if (issiting)
            {
                anim.Play("From_squat_to_standing", 0);
                var normTime = 0f;
                while (normTime < 1f)
                {
                    normTime = anim.GetCurrentAnimatorStateInfo(0).normalizedTime;
                    yield return null;
                }
            }
            Destination = nextDestination(DetinIndext).position;
            anim.SetTrigger("StopShooting");
            StartCoroutine("MovingControl");
            
        }
        
        
    }

    IEnumerator MovingControl()
    {
         anim.Play("RUN", 0);
        if (IsSuport)
        {
            IsSuport = false;
        }
        else
        {
            // nextDestination already stored the chosen index in DetinIndext, so this lookup
            // returns the point RifelManFire picked.
            Destination = SmartWaveManager.InfantryDestination[DetinIndext].position;
        }
	    navmesh.SetDestination(Destination);
        navmesh.Resume();   
        navmesh.SetDestination(Destination);
        while (navmesh.pathPending)
        {
            
            yield return null;
        
        }

         while (navmesh.remainingDistance > navmesh.stoppingDistance)
        {
            yield return null;
            
        }
          navmesh.Stop();
          while (navmesh.velocity.magnitude != 0)
          {
          
              yield return null;
          
          }
        if (!dead)
        {
            anim.Play("idle", 0);
            if (UnityEngine.Random.value < 0.5f)
            {
                anim.Play("Fire_standing 0 0", 0);
                issiting = false;
            }
            else
            {
                anim.SetTrigger("sitFire");
                issiting = true;
                anim.Play("From_standing_to_squat 0", 0);
            }
	        transform.LookAt(player.position);
            StartCoroutine("RifelManFire");
        }
       
       
        
    }

    IEnumerator Death()
    {
        
        debug.numberofKill++;
        navmesh.Stop();
        yield return null;
        if (issiting)
        {
            anim.Play(SitdeadState[UnityEngine.Random.Range(0, SitdeadState.Length)], 0);
        }
        else
        {
           
                anim.Play(deadState[UnityEngine.Random.Range(0, deadState.Length)], 0);
            
        }
        //---------------------------------------debug
        debug.LastDead = name;
        // The body stays for destroytTimeAfterDeath seconds, 10 by default, then is hidden and
        // moved to a fixed position.
        yield return new WaitForSeconds(destroytTimeAfterDeath);
        gameObject.SetActive(false);
        transform.position = new Vector3(124.9f, -96.8f, 56f);
        


    }

    /// <summary>
    /// Picks a random index within SmartWaveManager.maxRange of currentRank, narrowed at either end
    /// of the table, stores it in DetinIndext and returns that point. With maxRange 2 and ten
    /// points, rank 5 draws from 3 to 7, rank 1 from 0 to 3 and rank 9 from 7 to 9, because
    /// Random.Range excludes its upper int bound.
    /// </summary>
    public Transform nextDestination(int currentRank)
    {
        
        int randomeDetinationBasedOnCurrentRank = currentRank;
        if (currentRank >= SmartWaveManager.maxRange && currentRank <= SmartWaveManager.InfantryDestination.Length-1-SmartWaveManager.maxRange)
        {
        randomeDetinationBasedOnCurrentRank = UnityEngine.Random.Range(currentRank - SmartWaveManager.maxRange, currentRank +
                                                                             SmartWaveManager.maxRange + 1);
        }
        if(currentRank<SmartWaveManager.maxRange)
        {
            randomeDetinationBasedOnCurrentRank = UnityEngine.Random.Range(0, currentRank +
                                                                            SmartWaveManager.maxRange + 1);
        }
        // With a short table both edge tests can pass; this later one then wins, and the clamp
        // below pulls any negative start back to 0.
        if (currentRank>SmartWaveManager.InfantryDestination.Length-SmartWaveManager.maxRange-1)
        {
            randomeDetinationBasedOnCurrentRank = UnityEngine.Random.Range(currentRank - SmartWaveManager.maxRange,
                                                                            SmartWaveManager.InfantryDestination.Length);
        }

        randomeDetinationBasedOnCurrentRank = Mathf.Clamp(randomeDetinationBasedOnCurrentRank, 0, SmartWaveManager.InfantryDestination.Length - 1);
        DetinIndext = randomeDetinationBasedOnCurrentRank;


        return SmartWaveManager.InfantryDestination[randomeDetinationBasedOnCurrentRank];

    }

    /// <summary>
    /// Removes the enemy without score or death animation; deactivating also fires OnDisable, which
    /// drops this subscription.
    /// </summary>
    void KillForNextWave()
    {
        gameObject.SetActive(false);
        transform.position = new Vector3(124.9f, -96.8f, 56f);
    }
}
