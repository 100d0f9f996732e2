/*
 * Runs a repeating cycle of enemy waves. Each time the count of live enemies drops to zero, it
 * picks the next wave's count, speed, HP and accuracy for infantry, vehicles and tanks, tops up
 * the player's two weapons, and after a delay passes these numbers to three spawn points. A
 * seven-step cycle of Easy, Normal and Hard stages decides which stored parameter set is used. A
 * stage's parameters grow by their rates only when the player's NextWaveParamiter value is at or
 * below that stage's DamageRangeLimit.x. thisState carries the chosen numbers from StartSpawn to
 * EnemyDistrobiute, so StartSpawn, the ammo top-up, WavePass and EnemyDistrobiute must run in that
 * order. Progress, ammo and tuning coefficients persist in PlayerPrefs, and a web JSON request can
 * refresh the coefficients and limits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class SmartWaveManager : MonoBehaviour
{
	/// <summary>
	/// Units still alive in the current wave. It is set from floored counts whenever parameters are
	/// chosen and lowered by DecreaseEnemy, which starts the next wave once it reaches zero or
	/// less.
	/// </summary>
	public static int enemiesinTrain;
	public static int TotalScore;
	public GameObject[] PeopleVehicle;
	public GameObject _Player;
	public GameObject HUDObjectmanager;
    public PlayerShooting _playershooter;
	public static int maxRange;
    public Transform[] _VehicleDestination;
    public Transform[] _InfantryDestination;
    /// <summary>
    /// Start replaces these with the inspector arrays, so other scripts reading the statics see the
    /// scene's destinations only after Start has run.
    /// </summary>
    public static Transform[] VehicleDestination = new Transform[10];
    public static Transform[] InfantryDestination = new Transform[10];
    private Player _player;
    public static int wavenumber;
	/// <summary>
	/// Index into LevelStage, kept in 0..6 by WavePass. StartSpawn chooses parameters for
	/// LevelStage[stateNumber], and WavePass advances it only afterwards, just before those
	/// parameters are spawned.
	/// </summary>
	private int stateNumber;
	/// <summary>
	/// Start reads exactly three entries; their smartSpawnPoint components receive each wave's
	/// numbers.
	/// </summary>
	public GameObject[] SpawnPoints = new GameObject[3];
	private smartSpawnPoint _spawnpoint1;
	private smartSpawnPoint _spawnpoint2;
	private smartSpawnPoint _spawnpoint3;
	public AnalyticsManager _analyticManager;
	public HUDManager _hudManager;
	public SFXManager _sfx;
	public StateProperties EasyState = new StateProperties();
	public StateProperties NormalState = new StateProperties();
	public StateProperties HardState = new StateProperties();
	/// <summary>
	/// Holds the parameters of the wave being prepared. LastWaveParamitiors gives it copies of a
	/// stage's arrays, so EnemyDistrobiute's flooring never reaches the stage's own values.
	/// </summary>
	public StateProperties thisState = new StateProperties();
	/// <summary>
	/// Per-wave increments, by property index, that CalculateWaveParamitiors adds to a stage.
	/// InitialStateValues hands these arrays to the stages by reference. EasyState takes only the
	/// infantry array, so its vehicle and tank rates stay the zeroed arrays from StateProperties.
	/// </summary>
	public float[] EasyInfantryStateRate = new float[4];
	public float[] EasyVehicleStateRate = new float[4];
	public float[] EasyTankStateRate = new float[4];
	public float[] NormalInfantryStateRate = new float[4];
	public float[] NormalVehicleStateRate = new float[4];
	public float[] NormalTankStateRate = new float[4];
	public float[] HardInfantryStateRate = new float[4];
	public float[] HardVehicleStateRate = new float[4];
	public float[] HardTankStateRate = new float[4];
	/// <summary>
	/// Upper clamps per property index, shared by all three stages. The lower clamp is 0, so an
	/// entry left at 0 pins that property to 0 whenever CalculateWaveParamitiors runs.
	/// </summary>
	public float[] InfantryLimits = new float[4];
	public float[] VehicleLimits = new float[4]; 
	public float[] TankLimits = new float[4]; 
    /// <summary>
    /// Seven-step cycle walked by stateNumber: steps 0 to 2 are Easy, 3 to 5 Normal and 6 Hard.
    /// StartSpawn's history branches assume exactly this layout.
    /// </summary>
    public string[] LevelStage = new string[] {"Easy","Easy","Easy","Normal","Normal","Normal","Hard"};

	public float SpawnCD = 3f;
	private float coolDownTime;

	/// <summary>
	/// Per-kind ammo weights for infantry, vehicle and tank, used by CalculateNeededAmmo. GetEKC
	/// replaces these initial values from PlayerPrefs in Start.
	/// </summary>
	private float[] KEC_G3 = new float[3] { .66f, .33f, .33f };
	private float[] KEC_RPG = new float[3] { .33f, .66f, .66f };

    /// <summary>
    /// Last recorded player value for Easy, Normal and Hard, in that order. StartSpawn writes the
    /// fresh value into the group being played or left, and compares against the group being
    /// entered.
    /// </summary>
    private float[] LastSameStateDameg = new float[3] { .91f, .91f, .99f };

    /// <summary>
    /// When true before Start, saved stage parameters and counters are loaded in place of the
    /// InitialStateValues set.
    /// </summary>
    public static bool countinueMission = false;
    private bool firstInitingAmmo = true;
    public delegate void ResetNextWave ();
	public static event ResetNextWave OnNextWave;

	/// <summary>
	/// True only while DecreaseEnemy runs StartSpawn, which clears it once the next counts are in
	/// place.
	/// </summary>
	private bool Callingnextwave = false;
	/// <summary>
	/// Amounts from the last top-up, kept so SpawnHandlerCoroutine can show them in the next-wave
	/// dialog.
	/// </summary>
	private int G3AddedAmmo;
	private int RPGAddedAmmo;

    /// <summary>
    /// Subscribes to static events. LoosGame removes itself when it runs, so it handles one loss
    /// per enable.
    /// </summary>
    private void OnEnable() {
        HUDManager.OnresetGame    += ResetGame;
        Player.OnLoos               += LoosGame;
    }
    private void OnDisable() {
        HUDManager.OnresetGame -= ResetGame;
    }
	// Use this for initialization
	void Start () {
		// Order matters here. InitialStateValues must create the stage arrays before
		// GetDamageLimit overwrites their limit x and before LoadWaveInfo writes into them element
		// by element. The first StartSpawn then prepares wave one, and SwawnCooldDown spawns it
		// after SpawnCD seconds.
		Time.timeScale = 1f;
        maxRange = 3;
        VehicleDestination = _VehicleDestination ;
        InfantryDestination = _InfantryDestination;

		_player = _Player.GetComponent<Player> ();
		wavenumber = 1;

		GetEKC ();
		// The request finishes later; until then the coefficients read by GetEKC are used.
		StartCoroutine ("GetJSONforEKC");

		_spawnpoint1 = SpawnPoints [0].GetComponent<smartSpawnPoint> ();
		_spawnpoint2 = SpawnPoints [1].GetComponent<smartSpawnPoint> ();
		_spawnpoint3 = SpawnPoints [2].GetComponent<smartSpawnPoint> ();

		InitialStateValues ();
		TotalScore = 0;
		GetDamageLimit ();
        if (countinueMission)
        {
            LoadWaveInfo();
            LastWaveParamitiors();
            TotalScore = PlayerPrefs.GetInt("HighScore", 0);
        }
		StartSpawn ();

		StartCoroutine ("SwawnCooldDown");
    }

	/// <summary>
	/// Index 0 is the enemy count, 1 speed, 2 HP and 3 accuracy, as EnemyDistrobiute reads them.
	/// Easy starts with no vehicles or tanks.
	/// </summary>
	void InitialStateValues(){
		EasyState.InfantryProperty = new float[4]{3f, 7f, 100f, .4f};
        EasyState.VehicleProperty = new float[4]{ 0f, 0f, 0f, 0f };
        EasyState.TankProperty = new float[4]{ 0f, 0f, 0f, 0f };
        // Only the x of each DamageRangeLimit is read, and GetDamageLimit overwrites it right
        // after this method in Start.
        EasyState.DamageRangeLimit = new Vector2(.40f, .41f);
        EasyState.InfantyRates= EasyInfantryStateRate;

        NormalState.InfantryProperty = new float[4]{ 3f, 7f, 120f, .4f };
        NormalState.VehicleProperty = new float[4]{ 1f, 9f, 1400f,.5f };
        NormalState.TankProperty = new float[4]{ .1f, 9f, 3000f, 1f };
        NormalState.DamageRangeLimit= new Vector2(.65f, .66f);
        NormalState.InfantyRates= NormalInfantryStateRate;
        NormalState.VehicleRates= NormalVehicleStateRate;
        NormalState.TankRates= NormalTankStateRate;

        HardState.InfantryProperty = new float[4]{ 3f, 7f, 120f, .4f };
        HardState.VehicleProperty = new float[4]{ 1f, 9f, 1400f,.6f };
        HardState.TankProperty = new float[4]{ 1f, 9f, 3000f,1f };
        HardState.DamageRangeLimit= new Vector2(0.80f, .81f);
        HardState.InfantyRates= HardInfantryStateRate;
        HardState.VehicleRates= HardVehicleStateRate;
        HardState.TankRates= HardTankStateRate;

        // Placeholder arrays. CalculateWaveParamitiors writes into them in place, while
        // LastWaveParamitiors swaps in clones.
        thisState.InfantryProperty = new float[4]{2f, 1f, 1f,1f};
        thisState.VehicleProperty = new float[4]{1f,1f,1f,1f};
        thisState.TankProperty = new float[4]{1f,1f,1f,1f};
        thisState.DamageRangeLimit = new Vector2(.95f, 1f);

    }

    /// <summary>
    /// Keys are "Slut" plus a stage digit (1 Easy, 2 Normal, 3 Hard), a kind digit (1 infantry, 2
    /// vehicle, 3 tank) and the property index. For example, Normal tank HP is stored under
    /// "Slut232".
    /// </summary>
    public void SaveWaveInfo(){
        for(int i = 0; i <= 3; i++ ){
            PlayerPrefs.SetFloat("Slut11" + i, EasyState.InfantryProperty[i]);
            PlayerPrefs.SetFloat("Slut21" + i, NormalState.InfantryProperty[i]);
            PlayerPrefs.SetFloat("Slut31" + i, HardState.InfantryProperty[i]);
        }

        for (int i = 0; i <= 3; i++)
        {
            PlayerPrefs.SetFloat("Slut12" + i, EasyState.VehicleProperty[i]);
            PlayerPrefs.SetFloat("Slut22" + i, NormalState.VehicleProperty[i]);
            PlayerPrefs.SetFloat("Slut32" + i, HardState.VehicleProperty[i]);
        }
        for (int i = 0; i <= 3; i++)
        {
            PlayerPrefs.SetFloat("Slut13" + i, EasyState.TankProperty[i]);
            PlayerPrefs.SetFloat("Slut23" + i, NormalState.TankProperty[i]);
            PlayerPrefs.SetFloat("Slut33" + i, HardState.TankProperty[i]);
        }

        // Saves both counters one step back, because WavePass has already advanced them for the
        // wave in play. Step 0 wraps to the last index, so during step 0 the saved step is 6.
        int SState = stateNumber - 1 ;

        if (SState > LevelStage.Length - 1 )
        {
            SState = 0 ;

        }else if(SState <= -1)
        {
            SState = LevelStage.Length - 1;
        }

        PlayerPrefs.SetInt("WaveNumber", wavenumber - 1 );
        PlayerPrefs.SetInt("StateNumber", SState);

        PlayerPrefs.SetFloat("HPHistoryA", LastSameStateDameg[0]);
        PlayerPrefs.SetFloat("HPHistoryB", LastSameStateDameg[1]);
        PlayerPrefs.SetFloat("HPHistoryC", LastSameStateDameg[2]);
    }

    /// <summary>
    /// Each read falls back to the current value, so keys never saved keep InitialStateValues'
    /// numbers. The arrays must already exist, because values are written into them by index.
    /// </summary>
    public void LoadWaveInfo(){
        for(int i = 0; i <= 3; i++ ){
            EasyState.InfantryProperty[i] = PlayerPrefs.GetFloat("Slut11" + i, EasyState.InfantryProperty[i]);
            NormalState.InfantryProperty[i] = PlayerPrefs.GetFloat("Slut21" + i, NormalState.InfantryProperty[i]);
            HardState.InfantryProperty[i] = PlayerPrefs.GetFloat("Slut31" + i, HardState.InfantryProperty[i]);
        }
        for(int i = 0; i <= 3; i++ ){
            EasyState.VehicleProperty[i] = PlayerPrefs.GetFloat("Slut12" + i, EasyState.VehicleProperty[i]);
            NormalState.VehicleProperty[i] = PlayerPrefs.GetFloat("Slut22" + i, NormalState.VehicleProperty[i]);
            HardState.VehicleProperty[i] = PlayerPrefs.GetFloat("Slut32" + i, HardState.VehicleProperty[i]);
        }
        for(int i = 0; i <= 3; i++ ){
            EasyState.TankProperty[i] = PlayerPrefs.GetFloat("Slut13" + i, EasyState.TankProperty[i]);
            NormalState.TankProperty[i] = PlayerPrefs.GetFloat("Slut23" + i, NormalState.TankProperty[i]);
            HardState.TankProperty[i] = PlayerPrefs.GetFloat("Slut33" + i, HardState.TankProperty[i]);
        }

        wavenumber = PlayerPrefs.GetInt("WaveNumber", wavenumber);
        stateNumber = PlayerPrefs.GetInt("StateNumber", stateNumber);
        LastSameStateDameg[0] = PlayerPrefs.GetFloat("HPHistoryA", LastSameStateDameg[0]);
        LastSameStateDameg[1] = PlayerPrefs.GetFloat("HPHistoryB", LastSameStateDameg[1]);
        LastSameStateDameg[2] = PlayerPrefs.GetFloat("HPHistoryC", LastSameStateDameg[2]);
    }

    /// <summary>
    /// For each weapon, sums count × HP × that weapon's coefficient over the three kinds, divides
    /// by the weapon's damage and rounds up. Example: Easy's starting 3 infantry at 100 HP, with
    /// coefficient 0.666 and a G3 damage of 50, give 3 × 100 × 0.666 / 50 = 3.996, so 4. It uses
    /// thisState's unfloored counts, since EnemyDistrobiute floors them later.
    /// </summary>
    private Vector2 CalculateNeededAmmo(StateProperties state){
        Vector2 RetVal;
        RetVal.x = (state.InfantryProperty[0] * state.InfantryProperty[2] *  KEC_G3[0])/_playershooter.G3.damage       +
                        (state.VehicleProperty[0] * state.VehicleProperty[2] *  KEC_G3[1])/_playershooter.G3.damage     +
                            (state.TankProperty[0] * state.TankProperty[2] *    KEC_G3[2])/_playershooter.G3.damage     ;

        RetVal.y = (state.InfantryProperty[0] * state.InfantryProperty[2] *  KEC_RPG[0])/_playershooter.RPG.damage      +
                        (state.VehicleProperty[0] * state.VehicleProperty[2] *  KEC_RPG[1])/_playershooter.RPG.damage    +
                            (state.TankProperty[0] * state.TankProperty[2] *    KEC_RPG[2])/_playershooter.RPG.damage     ;
        RetVal.x = Mathf.Ceil(RetVal.x);
        RetVal.y = Mathf.Ceil(RetVal.y);
        return RetVal;
    }

    private void setRemainigBullet()
    {
        PlayerPrefs.SetInt("G3RemainingBullet", _playershooter.G3.Bullet);
        PlayerPrefs.SetInt("RPGRemainingBullet", _playershooter.RPG.Bullet);
    }
	/// <summary>
	/// Storing ammo also sets FirstGameEver to 0.
	/// </summary>
	private void SetAmmo()
	{
        PlayerPrefs.SetInt("FirstGameEver", 0);

        PlayerPrefs.SetInt("G3Ammo", _playershooter.G3.Magazin);
		PlayerPrefs.SetInt("RPGAmmo", _playershooter.RPG.Magazin);
	}
	private void LoosGame()
    {
        // Progress is written only when the finished-wave count, wavenumber - 1, beats the stored
        // WaveNumber (default 1), so a shorter run never replaces a longer run's save.
        if (wavenumber - 1 > PlayerPrefs.GetInt("WaveNumber", 1))
        {
            SaveWaveInfo();
        }

        Player.OnLoos -= LoosGame;

        // The high score rises only when Player.DeadGameOver is false and the score is higher;
        // registerScore is reset to 0 along with it.
        if (!Player.DeadGameOver && TotalScore>PlayerPrefs.GetInt("HighScore", 0))
        {
            PlayerPrefs.SetInt("HighScore", TotalScore);
            PlayerPrefs.SetInt("registerScore", 0);
        }


        SetAmmo();
        setRemainigBullet();

    }
	/// <summary>
	/// These defaults apply until JSONFunction has stored values from a response.
	/// </summary>
	private void GetEKC(){
		KEC_G3[0] = PlayerPrefs.GetFloat("EKCG31",0.666f);
		KEC_G3[1] = PlayerPrefs.GetFloat("EKCG32",0.333f);
		KEC_G3[2] = PlayerPrefs.GetFloat("EKCG33",0.333f);

		KEC_RPG[0] = PlayerPrefs.GetFloat("EKCRPG1",0.333f);
		KEC_RPG[1] = PlayerPrefs.GetFloat("EKCRPG2",0.666f);
		KEC_RPG[2] = PlayerPrefs.GetFloat("EKCRPG3",0.666f);
	}
	/// <summary>
	/// Only the x values change; the y values set by InitialStateValues stay.
	/// </summary>
	private void GetDamageLimit()
	{
		EasyState.DamageRangeLimit.x = PlayerPrefs.GetFloat("ELimit",0.4f);
		NormalState.DamageRangeLimit.x = PlayerPrefs.GetFloat("NLimit",0.8f);
		HardState.DamageRangeLimit.x = PlayerPrefs.GetFloat("HLimit",0.95f);
	}
    IEnumerator GetJSONforEKC() {

        WWW www = new WWW("http://tuning.example/cms/?op=settings&f=grape");

        // On success the response body goes to JSONFunction. On error only a log line is written,
        // and the stored values stay.
        yield return www;

        // Check for errors
        if (www.error == null) {
            Debug.Log("Loaded following JSON string" + www.data);
            JSONFunction(www.data);

        } else {
            Debug.Log("ERROR: " + www.error);
        }

    }

    /// <summary>
    /// New coefficients take effect at once for later ammo sums. The three limits are only written
    /// to PlayerPrefs and reach the stages the next time GetDamageLimit runs in Start.
    /// </summary>
    private void JSONFunction(string jsonString) {
        SimpleJSON.JSONNode jsonNode = SimpleJSON.JSONNode.Parse(jsonString);

        float[] tmpEkc = new float[3];

		tmpEkc[0] = jsonNode["G31"].AsFloat ;
		tmpEkc[1] = jsonNode["G32"].AsFloat ;
		tmpEkc[2] = jsonNode["G33"].AsFloat ;

		// A new array replaces KEC_G3 rather than being edited in place.
		KEC_G3 = tmpEkc;
        PlayerPrefs.SetFloat("EKCG31",tmpEkc[0]);
		PlayerPrefs.SetFloat("EKCG32", tmpEkc[1]);
		PlayerPrefs.SetFloat("EKCG33", tmpEkc[2]);

		tmpEkc = new float[3];
		tmpEkc[0] = jsonNode["RPG1"].AsFloat ;
		tmpEkc[1] = jsonNode["RPG2"].AsFloat ;
		tmpEkc[2] = jsonNode["RPG3"].AsFloat ;

		KEC_RPG = tmpEkc;
		PlayerPrefs.SetFloat("EKCRPG1",tmpEkc[0]);
        PlayerPrefs.SetFloat("EKCRPG2",tmpEkc[1]);
		PlayerPrefs.SetFloat("EKCRPG3",tmpEkc[2]);

		PlayerPrefs.SetFloat("ELimit",jsonNode["ELimit"].AsFloat);

        PlayerPrefs.SetFloat("NLimit",jsonNode["NLimit"].AsFloat);

        PlayerPrefs.SetFloat("HLimit",jsonNode["HLimit"].AsFloat);

    }
    /// <summary>
    /// CarringEnemy lets one destroyed unit remove several from the count. At zero or below,
    /// StartSpawn first prepares thisState for the next wave and resets enemiesinTrain. The ammo is
    /// then computed from thisState, so the top-up matches the wave to come.
    /// </summary>
    public void DecreaseEnemy(float DestroyTime,int CarringEnemy)
	{
		enemiesinTrain = enemiesinTrain - CarringEnemy;
		if (enemiesinTrain <= 0f && !Callingnextwave)
        {

            Callingnextwave = true;
            StartSpawn();
            
            Vector2 addedAmmo = CalculateNeededAmmo(thisState);
            G3AddedAmmo = Mathf.FloorToInt(addedAmmo.x);
            RPGAddedAmmo = Mathf.FloorToInt(addedAmmo.y);
            _playershooter.AddAmmo(G3AddedAmmo, RPGAddedAmmo);
            // miniInitatigAmmo runs only after the first top-up.
            if (firstInitingAmmo)
            {
                _playershooter.miniInitatigAmmo();
                firstInitingAmmo = false;
            }
            SetAmmo();
            setRemainigBullet();
            

            // DestroyTime is split: half is waited here, and half is passed on as the dialog and
            // spawn delay.
            StartCoroutine (WaitBeforNextWave(DestroyTime));

        }
	}
    /// <summary>
    /// Example with time 4: waits 2 s, then the dialog gets 3 s and the spawn follows 5 s later.
    /// </summary>
    IEnumerator WaitBeforNextWave(float time){
		yield return new WaitForSeconds (time/2f);
        StartCoroutine (SpawnHandlerCoroutine(time/2f));

    }
	public void skipConvers(){
		_sfx.BisimConversationSource.Stop ();
		HUDManager.SkipConverseTxt.gameObject.SetActive(false);
	}
    private void SpawnHandler()
    {
    }

    /// <summary>
    /// Analytics and the dialog see wavenumber before WavePass increments it. OnNextWave listeners
    /// run before the PeopleVehicle objects are hidden. The dialog runs time + 1 seconds, while the
    /// spawn waits time + 3.
    /// </summary>
    IEnumerator SpawnHandlerCoroutine(float time){
		_analyticManager.WaveVsPlayer (wavenumber);
		_analyticManager.WaveVsAmmo ((_playershooter.G3.Magazin + _playershooter.G3.Bullet), (_playershooter.RPG.Bullet + _playershooter.RPG.Magazin));
		if (OnNextWave != null) {
			OnNextWave ();
		}

		PeopleVehicle [0].SetActive (false);
		PeopleVehicle [1].SetActive (false);
		PeopleVehicle [2].SetActive (false);
				
		_hudManager.NextWaveDialog (wavenumber, G3AddedAmmo, RPGAddedAmmo,time + 1.0f);

			yield return new WaitForSeconds (time + 3.0f);

        print("EasyStateTankproperty :" + EasyState.TankProperty[0]);
        print("EasyStateTankRate :" + EasyState.TankRates[0] + " ");

        print("LastSameStateDameg" + LastSameStateDameg[0] + "N=" + LastSameStateDameg[1] + "H=" + LastSameStateDameg[2]);
        // WavePass must run before EnemyDistrobiute. thisState is already filled, so advancing
        // here only moves the counters.
        WavePass();
        EnemyDistrobiute();
    }

    /// <summary>
    /// Gets the player's value from NextWaveParamiter, files it in LastSameStateDameg and picks the
    /// value to compare. Inside a stage group, the fresh value is stored and compared. At the first
    /// step of a group (0, 3, 6), it is stored for the group just left, and the entering group's
    /// saved value is compared. Example: at stateNumber 3, the value goes to slot 0 (Easy), and
    /// slot 1, Normal's last value, is compared with Normal's limit x.
    /// </summary>
    private void StartSpawn()
    {
		debug.numberofKill = 0;

		float LastHP = _player.NextWaveParamiter();
        if (stateNumber == 0)
        {
            LastSameStateDameg[2] = LastHP;
            if(wavenumber == 1)
            {
                // On wave one, the Hard slot starts at 0.99 rather than the player's value.
                LastSameStateDameg[2] = .99f;
            }
            LastHP = LastSameStateDameg[0];

        }
        else if(stateNumber >= 1 && stateNumber <= 2)
        {
            LastSameStateDameg[0] = LastHP;
            LastHP = LastSameStateDameg[0];
        }
        else if(stateNumber == 3)
        {
            LastSameStateDameg[0] = LastHP;
            LastHP = LastSameStateDameg[1];
        }
        else if(stateNumber >= 4 && stateNumber <= 5 )
        {
            LastSameStateDameg[1] = LastHP;
            LastHP = LastSameStateDameg[1];
        }
        else if(stateNumber == 6 )
        {
            LastSameStateDameg[1] = LastHP;
            LastHP = LastSameStateDameg[2];
        }


        // At or below the limit x, the stage's parameters grow by their rates; above it, the
        // stored set is reused unchanged.
        if (LastHP <= TakenDamageRange(LevelStage[stateNumber]).x)
        {
            CalculateWaveParamitiors();
        }else
        {
            LastWaveParamitiors();
        }


		HUDManager.updateWave ();
		Callingnextwave = false;
    }


    /// <summary>
    /// An unknown name yields (0, 0).
    /// </summary>
    Vector2 TakenDamageRange(string lvlState){


      if(lvlState == "Easy"){
          return EasyState.DamageRangeLimit ;
      }else if(lvlState == "Normal"){
          return NormalState.DamageRangeLimit ;
      }else if (lvlState == "Hard"){
          return HardState.DamageRangeLimit ;
      }else{
          return new Vector2(0f,0f);

      }
    }

    /// <summary>
    /// Unknown names fall back to Easy's index 0.
    /// </summary>
    int levelStateIndext(string lvlState){

      if(lvlState == "Easy"){
          return 0 ;
      }else if(lvlState == "Normal"){
          return 1 ;
      }else if (lvlState == "Hard"){
          return 2 ;
      }else{
          return 0 ;
      }
    }
    /// <summary>
    /// Cycles stateNumber from 0 to 6 and back to 0, while wavenumber keeps rising.
    /// </summary>
    void WavePass()
    {
        wavenumber++;
        stateNumber++;
        if (stateNumber > LevelStage.Length - 1)
        {
            stateNumber = 0;
        }

    }

    /// <summary>
    /// Grows the current stage in place. Each property gets its rate added, is clamped to 0..limit,
    /// then is copied into thisState's arrays. Example: Easy infantry count 3 with rate 1 and
    /// InfantryLimits[0] of 20 becomes 4. The stage keeps fractional counts, while enemiesinTrain
    /// counts floored units.
    /// </summary>
    private void CalculateWaveParamitiors(){


        int currentLVL = levelStateIndext(LevelStage[stateNumber]);

        switch (currentLVL){
        case 0 :
            for (int i = 0; i <= 3; i++){

                EasyState.InfantryProperty[i] = Mathf.Clamp(EasyState.InfantryProperty[i] + EasyState.InfantyRates[i],0f, InfantryLimits[i]);
                EasyState.VehicleProperty[i] = Mathf.Clamp(EasyState.VehicleProperty[i] + EasyState.VehicleRates[i],0f, VehicleLimits[i]);
                EasyState.TankProperty[i] = Mathf.Clamp(EasyState.TankProperty[i] + EasyState.TankRates[i],0f, TankLimits[i]);

                thisState.InfantryProperty[i] = EasyState.InfantryProperty[i];
                thisState.VehicleProperty[i] = EasyState.VehicleProperty[i];
                thisState.TankProperty[i] = EasyState.TankProperty[i];
            }
            enemiesinTrain = Mathf.FloorToInt(EasyState.InfantryProperty[0]) +
                            Mathf.FloorToInt(EasyState.VehicleProperty[0])  +
                            Mathf.FloorToInt(EasyState.TankProperty[0])  ;


        break;

        case 1:
            for (int i = 0; i <= 3; i++){

                NormalState.InfantryProperty[i] = Mathf.Clamp(NormalState.InfantryProperty[i] + NormalState.InfantyRates[i],0f, InfantryLimits[i]);
                NormalState.VehicleProperty[i] = Mathf.Clamp(NormalState.VehicleProperty[i] + NormalState.VehicleRates[i],0f, VehicleLimits[i]);
                NormalState.TankProperty[i] = Mathf.Clamp(NormalState.TankProperty[i] + NormalState.TankRates[i],0f, TankLimits[i]);

                thisState.InfantryProperty[i] = NormalState.InfantryProperty[i];
                thisState.VehicleProperty[i] = NormalState.VehicleProperty[i];
                thisState.TankProperty[i] = NormalState.TankProperty[i];
            }
            enemiesinTrain = Mathf.FloorToInt(NormalState.InfantryProperty[0]) +
                            Mathf.FloorToInt(NormalState.VehicleProperty[0])  +
                            Mathf.FloorToInt(NormalState.TankProperty[0])  ;

        break;

        case 2:
            for (int i = 0; i <= 3; i++){

                HardState.InfantryProperty[i] = Mathf.Clamp(HardState.InfantryProperty[i] + HardState.InfantyRates[i],0f, InfantryLimits[i]);
                HardState.VehicleProperty[i] = Mathf.Clamp(HardState.VehicleProperty[i] + HardState.VehicleRates[i],0f, VehicleLimits[i]);
                HardState.TankProperty[i] = Mathf.Clamp(HardState.TankProperty[i] + HardState.TankRates[i],0f, TankLimits[i]);

                thisState.InfantryProperty[i] = HardState.InfantryProperty[i];
                thisState.VehicleProperty[i] = HardState.VehicleProperty[i];
                thisState.TankProperty[i] = HardState.TankProperty[i];
            }
            enemiesinTrain = Mathf.FloorToInt(HardState.InfantryProperty[0]) +
                            Mathf.FloorToInt(HardState.VehicleProperty[0])  +
                            Mathf.FloorToInt(HardState.TankProperty[0])  ;

        break;

        }

    }
    /// <summary>
    /// Gives each spawn point a run of consecutive indexes, from PullLowerIndext to
    /// PullUpperIndext, in one shared pool per kind, in point order. For example, infantry counts
    /// 3, 3, 1 give 0 to 3, 3 to 6 and 6 to 7. It must run after the Numbers are set.
    /// </summary>
    void PullManagerUpdate()
    {
        _spawnpoint1.Infatry.PullLowerIndext = 0;
        _spawnpoint1.Infatry.PullUpperIndext = _spawnpoint1.Infatry.Number;

        _spawnpoint2.Infatry.PullLowerIndext = _spawnpoint1.Infatry.Number;
        _spawnpoint2.Infatry.PullUpperIndext = _spawnpoint1.Infatry.PullUpperIndext + _spawnpoint2.Infatry.Number;

        _spawnpoint3.Infatry.PullLowerIndext = _spawnpoint2.Infatry.PullUpperIndext;
        _spawnpoint3.Infatry.PullUpperIndext = _spawnpoint2.Infatry.PullUpperIndext + _spawnpoint3.Infatry.Number;



        _spawnpoint1.Vehicle.PullLowerIndext = 0;
        _spawnpoint1.Vehicle.PullUpperIndext = _spawnpoint1.Vehicle.Number;

        _spawnpoint2.Vehicle.PullLowerIndext = _spawnpoint1.Vehicle.Number;
        _spawnpoint2.Vehicle.PullUpperIndext = _spawnpoint1.Vehicle.PullUpperIndext + _spawnpoint2.Vehicle.Number;

        _spawnpoint3.Vehicle.PullLowerIndext = _spawnpoint2.Vehicle.PullUpperIndext;
        _spawnpoint3.Vehicle.PullUpperIndext = _spawnpoint2.Vehicle.PullUpperIndext + _spawnpoint3.Vehicle.Number;



        _spawnpoint1.Tank.PullLowerIndext = 0;
        _spawnpoint1.Tank.PullUpperIndext = _spawnpoint1.Tank.Number;

        _spawnpoint2.Tank.PullLowerIndext = _spawnpoint1.Tank.Number;
        _spawnpoint2.Tank.PullUpperIndext = _spawnpoint1.Tank.PullUpperIndext + _spawnpoint2.Tank.Number;

        _spawnpoint3.Tank.PullLowerIndext = _spawnpoint2.Tank.PullUpperIndext;
        _spawnpoint3.Tank.PullUpperIndext = _spawnpoint2.Tank.PullUpperIndext + _spawnpoint3.Tank.Number;

    }
    /// <summary>
    /// Reuses the current stage's parameters without growing them, and sets enemiesinTrain from
    /// their floored counts.
    /// </summary>
    private void LastWaveParamitiors(){

        int currentLVL = levelStateIndext(LevelStage[stateNumber]);
        switch (currentLVL){
        case 0 :
            // Copies the stage's arrays, so flooring in EnemyDistrobiute leaves the stored stage
            // count and its fraction as they are.
            thisState.InfantryProperty = (float[])EasyState.InfantryProperty.Clone();
            thisState.VehicleProperty = (float[])EasyState.VehicleProperty.Clone();
            thisState.TankProperty = (float[])EasyState.TankProperty.Clone();


            enemiesinTrain = Mathf.FloorToInt(EasyState.InfantryProperty[0]) +
                            Mathf.FloorToInt(EasyState.VehicleProperty[0])  +
                            Mathf.FloorToInt(EasyState.TankProperty[0])  ;


        break;

        case 1:
            thisState.InfantryProperty = (float[])NormalState.InfantryProperty.Clone();
            thisState.VehicleProperty = (float[])NormalState.VehicleProperty.Clone();
            thisState.TankProperty = (float[])NormalState.TankProperty.Clone();

            enemiesinTrain = Mathf.FloorToInt(NormalState.InfantryProperty[0]) +
                            Mathf.FloorToInt(NormalState.VehicleProperty[0])  +
                            Mathf.FloorToInt(NormalState.TankProperty[0])  ;

        break;

        case 2:

            thisState.InfantryProperty = (float[])HardState.InfantryProperty.Clone();
            thisState.VehicleProperty = (float[])HardState.VehicleProperty.Clone();
            thisState.TankProperty = (float[])HardState.TankProperty.Clone();

            enemiesinTrain = Mathf.FloorToInt(HardState.InfantryProperty[0]) +
                            Mathf.FloorToInt(HardState.VehicleProperty[0]) +
                            Mathf.FloorToInt(HardState.TankProperty[0]) ;

        break;

        }

    }

    /// <summary>
    /// Floors the counts and splits them over the three points. It then copies speed, HP and
    /// accuracy to every point and sends Spawn to each.
    /// </summary>
    private void EnemyDistrobiute()
    {
        //infatry
        thisState.InfantryProperty[0] =  Mathf.Floor(thisState.InfantryProperty[0]);

        float numberPerPoint = Mathf.Floor(thisState.InfantryProperty[0] / 3f);
        float infantryNumber = thisState.InfantryProperty[0];
        // Up to 9 infantry fill the points three at a time in order, so 7 gives 3, 3, 1. Above 9,
        // each point gets 3 and the rest is spread two at a time: 13 leaves 4, giving 5, 5, 3. The
        // split tops out at 5 per point, 15 in all.
        if (infantryNumber <= 9)
        {
            _spawnpoint1.Infatry.Number = Mathf.Clamp(infantryNumber, 0, 3f);
            _spawnpoint2.Infatry.Number = Mathf.Clamp(infantryNumber - _spawnpoint1.Infatry.Number, 0, 3f);
            _spawnpoint3.Infatry.Number = Mathf.Clamp(infantryNumber - (_spawnpoint2.Infatry.Number + _spawnpoint1.Infatry.Number), 0, 3f);

        }
        else if (infantryNumber > 9)
        {
            infantryNumber -= 9;
            _spawnpoint1.Infatry.Number = Mathf.Clamp(infantryNumber, 0, 2f);
            _spawnpoint2.Infatry.Number = Mathf.Clamp(infantryNumber - _spawnpoint1.Infatry.Number, 0, 2f);
            _spawnpoint3.Infatry.Number = Mathf.Clamp(infantryNumber - (_spawnpoint2.Infatry.Number + _spawnpoint1.Infatry.Number), 0, 2f);
            _spawnpoint1.Infatry.Number += 3f;
            _spawnpoint2.Infatry.Number += 3f;
            _spawnpoint3.Infatry.Number += 3f;
        }

        //vehicle
        thisState.VehicleProperty[0] =  Mathf.Floor(thisState.VehicleProperty[0]);
        // Vehicles, and tanks below, are split evenly, and the remainder goes to the first points.
        // For example, 5 gives 1 each plus 1 for points one and two, so 2, 2, 1.
        numberPerPoint = Mathf.Floor(thisState.VehicleProperty[0] / 3f);

        _spawnpoint1.Vehicle.Number = numberPerPoint;
        _spawnpoint2.Vehicle.Number = numberPerPoint;
        _spawnpoint3.Vehicle.Number = numberPerPoint;

        if (thisState.VehicleProperty[0] % 3f == 1)
        {
            _spawnpoint1.Vehicle.Number++;
        }
        else if (thisState.VehicleProperty[0] % 3f == 2)
        {
            _spawnpoint1.Vehicle.Number++;
            _spawnpoint2.Vehicle.Number++;
        }

        //tank
        thisState.TankProperty[0] =  Mathf.Floor(thisState.TankProperty[0]);
        numberPerPoint = Mathf.Floor(thisState.TankProperty[0] / 3f);
        _spawnpoint1.Tank.Number = numberPerPoint;
        _spawnpoint2.Tank.Number = numberPerPoint;
        _spawnpoint3.Tank.Number = numberPerPoint;


        if (thisState.TankProperty[0] % 3f == 1)
        {
            _spawnpoint1.Tank.Number++;
        }
        else if (thisState.TankProperty[0] % 3f == 2)
        {
            _spawnpoint1.Tank.Number++;
            _spawnpoint2.Tank.Number++;
        }


        // passing the pull Limit Indext
        PullManagerUpdate();



        //infantry
        _spawnpoint1.Infatry.Speed = thisState.InfantryProperty[1];
        _spawnpoint2.Infatry.Speed = thisState.InfantryProperty[1];
        _spawnpoint3.Infatry.Speed = thisState.InfantryProperty[1];

        _spawnpoint1.Infatry.Hp = thisState.InfantryProperty[2];
        _spawnpoint2.Infatry.Hp = thisState.InfantryProperty[2];
        _spawnpoint3.Infatry.Hp = thisState.InfantryProperty[2];

        _spawnpoint1.Infatry.Accuricy = thisState.InfantryProperty[3];
        _spawnpoint2.Infatry.Accuricy = thisState.InfantryProperty[3];
        _spawnpoint3.Infatry.Accuricy = thisState.InfantryProperty[3];


        //vehicle
        _spawnpoint1.Vehicle.Speed = thisState.VehicleProperty[1];
        _spawnpoint2.Vehicle.Speed = thisState.VehicleProperty[1];
        _spawnpoint3.Vehicle.Speed = thisState.VehicleProperty[1];

        _spawnpoint1.Vehicle.Hp = thisState.VehicleProperty[2];
        _spawnpoint2.Vehicle.Hp = thisState.VehicleProperty[2];
        _spawnpoint3.Vehicle.Hp = thisState.VehicleProperty[2];

        _spawnpoint1.Vehicle.Accuricy = thisState.VehicleProperty[3];
        _spawnpoint2.Vehicle.Accuricy = thisState.VehicleProperty[3];
        _spawnpoint3.Vehicle.Accuricy = thisState.VehicleProperty[3];


        //tank
        _spawnpoint1.Tank.Speed = thisState.TankProperty[1];
        _spawnpoint2.Tank.Speed = thisState.TankProperty[1];
        _spawnpoint3.Tank.Speed = thisState.TankProperty[1];

        _spawnpoint1.Tank.Hp = thisState.TankProperty[2];
        _spawnpoint2.Tank.Hp = thisState.TankProperty[2];
        _spawnpoint3.Tank.Hp = thisState.TankProperty[2];

        _spawnpoint1.Tank.Accuricy = thisState.TankProperty[3];
        _spawnpoint2.Tank.Accuricy = thisState.TankProperty[3];
        _spawnpoint3.Tank.Accuricy = thisState.TankProperty[3];


        // SendMessage calls any Spawn method on the spawn point's GameObject components, once
        // counts, index runs and stats are all set.
        _spawnpoint1.SendMessage("Spawn");
        _spawnpoint2.SendMessage("Spawn");
        _spawnpoint3.SendMessage("Spawn");

        // Back to the placeholder values, in new arrays.
        thisState.InfantryProperty    = new float[4] { 2f, 1f, 1f, 1f };
        thisState.VehicleProperty   = new float[4] { 1f, 1f, 1f, 1f };
        thisState.TankProperty     = new float[4] { 1f, 1f, 1f, 1f };


    }
    public void ResetGame()
    {
    }
    // Update is called once per frame
    void Update () {
	}
	/// <summary>
	/// Starts SwawnCooldDown by name, the same way Start does.
	/// </summary>
	private void SpawnCDFunc()
	{
		StartCoroutine ("SwawnCooldDown");
	}
	/// <summary>
	/// Example: Start's first wave waits SpawnCD (3 in the field initializer).
	/// SpawnHandlerCoroutine then shows the dialog for 4 s and spawns 6 s later.
	/// </summary>
	IEnumerator SwawnCooldDown()
	{
		yield return new WaitForSeconds (SpawnCD);
		StartCoroutine(SpawnHandlerCoroutine(3f));
	}

    /// <summary>
    /// One stage's parameter set. Each property array is indexed count, speed, HP, accuracy, and
    /// each rate array adds to it by the same index.
    /// </summary>
    public class StateProperties
    {
        public float[] InfantryProperty;
        public float[] VehicleProperty;
        public float[] TankProperty;
        public Vector2 DamageRangeLimit;
        public float[] InfantyRates = new float[4];
        public float[] VehicleRates = new float[4];
        public float[] TankRates = new float[4];
    }
}
