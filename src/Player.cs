/*
 * Tracks the player's health and drives the damage feedback. recieveDamage subtracts the damage
 * scaled by the static Armore and records a health sample for NextWaveParamiter. It also starts
 * Vfx to fade the blood effect toward a stronger level and restarts damagehandelr, which after a
 * cooldown regenerates health and eases the effect back. At zero health, DeadCutScene turns off
 * the input components and LookTosun moves the look point to the sun before calling
 * HUDManager.GameOver. While enabled, the player listens to HUDManager.OnresetGame, and disabling
 * raises the static OnLoos event.
 */
using System.Collections;
using UnityEngine;

public class Player : MonoBehaviour
{
    public delegate void LostAction();
    /// <summary>
    /// Raised only from OnDisable, after DeadGameOver is cleared.
    /// </summary>
    public static event LostAction OnLoos;
    #region PlayersParameters
    /// <summary>
    /// The fraction of damage that is blocked: each hit is multiplied by (1 - Armore), so 0.25 lets
    /// 75% through. Start resets it to 0.
    /// </summary>
    public static float Armore = 0;
    public static bool isPlayerDead = false;
    public float TakenDamage = 0;
    /// <summary>
    /// Current health. Start copies it into _playerHealth as the maximum, which regeneration never
    /// exceeds.
    /// </summary>
    public float PlayerHealth = 14;
    public float coolDownTime = 2f, coolDownRate = 2f;
    public float vfxrate = 0.2f;
    public Transform lookatpoint, sunPosition;
    public Animator DeadAnim;
    public GameObject HUDmanager;
    public GameObject tuchControl;
    #endregion
    #region privates
    [HideInInspector]
    public float _playerHealth, AverageHp;
    public Animator PlayerMainAnime;
    private AudioSource audio;
    int averagecounter = 0;
    float intencityofVFX0, _vfx;
    /// <summary>
    /// Target effect level. It starts at the maximum _vfx, and each hit lowers it by 1, down to 0.
    /// The strength sent to the animators is 1 - level/_vfx.
    /// </summary>
    public float intencityofVFX;
    /// <summary>
    /// True while Vfx is running so that new hits do not start a second one. Vfx and damagehandelr
    /// both clear it when they finish.
    /// </summary>
    private bool beforCalled;
    public GameObject CameraWithVFx;
    Animator anim;
    Animator _animator;
    HUDManager _hudManager;
    public static bool DeadGameOver;
    public SFXManager _sfx;
    private bool isDead = false;
    public Animator bloodycam;
    public GameObject GyroCam;
    #endregion
    private void OnEnable()
    {
        HUDManager.OnresetGame += ResetGame;
    }

    private void OnDisable()
    {
        HUDManager.OnresetGame -= ResetGame;
        if (OnLoos != null)
        {
            DeadGameOver = false;
            OnLoos.Invoke();
        }
    }

    void Awake()
    {
        isPlayerDead = false;
        
    }

    // Use this for initialization
    void Start()
    {
        DeadGameOver = false;
        _playerHealth = PlayerHealth;
        Armore = 0;
        if (PlayerPrefs.GetInt("xa_433_8654_2015-10", 0) == 1)
        {
        }
        anim = CameraWithVFx.GetComponent<Animator>();
        _vfx = intencityofVFX;
        _animator = GetComponent<Animator>();
        _hudManager = HUDmanager.GetComponent<HUDManager>();
    }
    bool isTakingCover = false;
    private bool canPlayAahSound = true;
    /// <summary>
    /// Toggles cover, and while isTakingCover is true recieveDamage ignores every hit. The first
    /// call sets Stand false and fires StandUp; the next call sets Stand to true and then clears
    /// the flag.
    /// </summary>
    public void TakeCover()
    {
        if (!isTakingCover)
        {
            isTakingCover = true;
            PlayerMainAnime.SetBool("Stand", false);
            PlayerMainAnime.SetTrigger("StandUp");
        }
        else
        {
            PlayerMainAnime.SetBool("Stand", isTakingCover);
            isTakingCover = false;
        }
    }
    public void StandUp()
    {
    }
    IEnumerator StandingUp()
    {
        yield return null;
        while (PlayerMainAnime.GetCurrentAnimatorStateInfo(0).normalizedTime <= .9f)
        {
            yield return null;
        }
    }
    /// <summary>
    /// Example: with a maximum of 14, no armor and 3 damage, health goes to 11. The hurt sound
    /// plays once when health drops to 5.6 (40%) or below, and damagehandelr re-arms it only after
    /// health regenerates above 5.6.
    /// </summary>
    void recieveDamage(float _damage)
    {
        if ((!isDead) && (!isTakingCover))
        {
            TakenDamage += _damage * (1 - Armore);
            PlayerHealth -= _damage * (1 - Armore);
            AverageHp += PlayerHealth;
            averagecounter++;
            _hudManager.HPControler();
            intencityofVFX0 = intencityofVFX;
            // Lowers the effect target by one step and keeps it between 0 and the starting level.
            intencityofVFX = Mathf.Clamp(intencityofVFX - 1, 0, _vfx);
            if (!beforCalled)
            {
                StartCoroutine("Vfx");
            }
            if (PlayerHealth <= 0.4 * _playerHealth && !_sfx.OuchSFX.isPlaying)
            {
                if (canPlayAahSound)
                {
                    _sfx.DamagedSoundPlay();
                }
                canPlayAahSound = false;
            }
            if (PlayerHealth <= 0)
            {
                isDead = true;
                _sfx.PlayDeathMusic();
                DeadCutScene();
                return;
            }
            else
            {
                // Restarting by name resets the cooldown, so every hit delays regeneration by the
                // full coolDownTime. Only a string-started coroutine can be stopped this way.
                StopCoroutine("damagehandelr");
                StartCoroutine("damagehandelr");
            }
        }
    }

    void Update()
    {


    }
    /// <summary>
    /// After the cooldown, adds coolDownRate health per second until health is full or the player
    /// is dead. The effect is lerped by the fraction recovered: with a maximum of 14 and health at
    /// 8, hp is 6, and at health 11 the effect is halfway back to _vfx. If health is already full
    /// the loop never runs, so hp is never used as a divisor.
    /// </summary>
    IEnumerator damagehandelr()
    {
        yield return new WaitForSeconds(coolDownTime);
        float hp = _playerHealth - PlayerHealth;
        float intvfx0 = intencityofVFX0;
        while (PlayerHealth < _playerHealth && !isPlayerDead)
        {
            if(PlayerHealth > 0.4 * _playerHealth)
            {
                canPlayAahSound = true;
            }
            PlayerHealth = Mathf.Clamp(PlayerHealth + coolDownRate * Time.deltaTime, 0, _playerHealth);
            intencityofVFX0 = Mathf.Lerp(intvfx0, _vfx, (1 - (_playerHealth - PlayerHealth) / hp));
            float _value = (1 - intencityofVFX0 / _vfx);
            intencityofVFX = intencityofVFX0;
            bloodycam.Play("BloodVFXHit 1", 0, Mathf.Clamp(_value, 0, .99f));
            anim.SetFloat("vfxvalue", _value);
            _hudManager.HPControler();
            yield return null;
        }
        beforCalled = false;
        anim.SetFloat("vfxvalue", 0);
    }
    /// <summary>
    /// Lowers intencityofVFX0 by vfxrate per second and never lets it go below the target. It stops
    /// once the two values are equal.
    /// </summary>
    IEnumerator Vfx()
    {
        beforCalled = true;
        while (intencityofVFX0 != intencityofVFX)
        {
            intencityofVFX0 = Mathf.Clamp(intencityofVFX0 - vfxrate * Time.deltaTime, intencityofVFX, intencityofVFX0);
            float _value = (1 - intencityofVFX0 / _vfx);
            anim.SetFloat("vfxvalue", _value);
            bloodycam.Play("BloodVFXHit 1", 0, Mathf.Clamp(_value, 0, .99f));
            yield return null;
        }
        beforCalled = false;
    }

    /// <summary>
    /// Averages the hit samples together with one full-health sample and returns the missing
    /// fraction, from 0 to 1. Example with a maximum of 14: hits leaving 10 and 8 give (18+14)/3 ≈
    /// 10.67, a ratio of about 0.76, and a return of about 0.24. With no hits the return is 0. Both
    /// accumulators are then reset.
    /// </summary>
    public float NextWaveParamiter()
    {
        AverageHp = (AverageHp + _playerHealth) / (1 + averagecounter);
        float _out = (1 - Mathf.Clamp((AverageHp / _playerHealth), 0, 1));
        AverageHp = 0;
        averagecounter = 0;
        return _out;
    }

    /// <summary>
    /// Restores only health, the HUD bar and the effect value. The death flags and the disabled
    /// controls stay as they are.
    /// </summary>
    void ResetGame()
    {
        PlayerHealth = _playerHealth;
        _hudManager.HPControler();
        anim.SetFloat("vfxvalue", 0);
    }

    /// <summary>
    /// Sets both static death flags and disables the tuchControler, MinimalSensorCamera and
    /// lookupMouse components so input stops.
    /// </summary>
    void DeadCutScene()
    {
        isPlayerDead = true;
        DeadGameOver = true;
        StartCoroutine("LookTosun");
        tuchControl.GetComponent<tuchControler>().enabled = false;
        GyroCam.GetComponent<MinimalSensorCamera>().enabled = false;
        GyroCam.GetComponent<lookupMouse>().enabled = false;
    }
    /// <summary>
    /// Each frame the look point moves about a deltaTime fraction of the remaining distance toward
    /// the sun. It snaps there once every axis is within 1 unit. The coroutine then waits 1 s,
    /// calls GameOver, and waits 2 s more.
    /// </summary>
    IEnumerator LookTosun()
    {
        _animator.Play("death", 0);
        while (lookatpoint.position != sunPosition.position)
        {
            lookatpoint.position = Vector3.Lerp(lookatpoint.position, sunPosition.position, Time.deltaTime);
            yield return null;
            Vector3 defrence = (sunPosition.position - lookatpoint.position);
            defrence.x = Mathf.Abs(defrence.x);
            defrence.y = Mathf.Abs(defrence.y);
            defrence.z = Mathf.Abs(defrence.z);
            if (defrence.x < 1 && defrence.y < 1 && defrence.z < 1)
            {
                lookatpoint.position = sunPosition.position;
                break;
            }
        }
        yield return new WaitForSeconds(1f);
        print("Dead effect");
        _hudManager.GameOver();
        yield return new WaitForSeconds(2f);
    }
}
