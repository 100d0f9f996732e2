/*
 * Runs the player's three weapons: firing, reloading, switching, ammo counts, and the camera and
 * crosshair feedback that goes with shooting. FireBullet starts the Fire coroutine and
 * FinishFiring stops it. Each tick casts a ray from the screen point slightPosition, jittered by
 * ErrorRate, sends "hit" to what it strikes and places pooled effects from PullManager.
 * currentWeapon refers to one of AK47, RPG or G3, so ammo changes made through it land in that
 * weapon. Awake builds four audio sources before Start fills them, and the coroutines are started
 * and stopped by name and share isZooming, canZoom, ErrorRate and UIdisplasement.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PlayerShooting : MonoBehaviour
{

		public bool ShootWhitMouse = false;
		/// <summary>
		/// Screen aim point as a fraction of the camera's pixel size; (0.5, 0.5) on a 1920x1080
		/// camera aims at pixel (960, 540).
		/// </summary>
		public Vector2 slightPosition;
		public float GunRange = 2000f;

		public Camera ActiveCam;
		/// <summary>
		/// Maximum random offset, in pixels on each axis, added to the aim point per shot; the
		/// ErrorRate coroutines keep it between the current weapon's MinGunError and MaxGunError.
		/// </summary>
		private float ErrorRate ;



		/// <summary>
		/// Round-robin indexes into the PullManager effect pools; blood and metal wrap after 2,
		/// ground impacts after 4.
		/// </summary>
		private int bloodIndex = 0;
		private int MetalIndex = 0;
		private int ImpactIndex = 0;

		/// <summary>
		/// The rocket shown on the launcher; it is hidden when a pooled rocket is fired and shown
		/// again during a reload or when switching to a loaded RPG.
		/// </summary>
		public GameObject rocket;

		private Animator anim;

		/// <summary>
		/// Plain weapon data: Bullet is what is loaded, Magazin is the reserve a reload draws from,
		/// and isInfinit keeps Magazin from shrinking on reload.
		/// </summary>
		public class Weapon
		{
				public int IDGun;
				public float damage;
				public float FiringRate;
				public AudioClip FringSound;
				public AudioClip ReloadSound;
				public int BulletCapacity;
				public int Bullet;
				public bool Rocket;
				public GameObject Gun;
				public string name;
				public GameObject Muzle;
				public float gunJump;
				public float gunJumpSpeed;
				public float MinGunError;
				public float MaxGunError;
				public int Magazin;
				public bool isInfinit;

		}

		public Weapon AK47 = new Weapon ();
		public Weapon RPG = new Weapon ();
		public Weapon G3 = new Weapon ();

		public Weapon currentWeapon = new Weapon ();


		public GameObject[] Guns;
		public GameObject CameraShakeObj;
		public GameObject[] FiringMuzzle;

		public Text text;
		public AudioClip[] audios;

		private int _numberofbullet;
		public Camera GunCamera;


		/// <summary>
		/// Four sources played in turn by Fire, so a new shot does not cut off the previous shot's
		/// sound.
		/// </summary>
		private AudioSource[] ShootAudioSource = new AudioSource[4];


		private bool isFiring = false;
		private bool isReloading = false;

		public float GunJump;
		public float SpeedJumpGun;

		public AnalyticsManager _analyticManager;

		/// <summary>
		/// Time the current weapon was taken, used to report time spent on it when switching.
		/// </summary>
		private float GunInitTime;

		public HUDManager hudManager;
		public Image[] gunSights;


		/// <summary>
		/// True while not scoped; ZoomIN clears it and ZoomOut sets it back only when finished.
		/// </summary>
		private bool canZoom = true;



		#region AudioScors

		/// <summary>
		/// Adds a new AudioSource component on each call, fully 3D with linear falloff up to
		/// maxDistance.
		/// </summary>
		public AudioSource AddAudio (AudioClip clip, bool loop, bool playAwake, float vol, float maxDistance)
		{
				
				AudioSource newAudio = gameObject.AddComponent<AudioSource> ();

				newAudio.clip = clip;
				newAudio.loop = loop;
				newAudio.playOnAwake = playAwake;
				newAudio.volume = vol;
				newAudio.maxDistance = maxDistance;
				newAudio.spatialBlend = 1;
				newAudio.rolloffMode = AudioRolloffMode.Linear;

				return newAudio;
		}



		/// <summary>
		/// x goes to G3 and y to RPG, each added to the stored ammo and then to Magazin, which keeps
		/// a first game's bonus.
		/// </summary>
		public void GetAmmo (Vector2 toAddAmmo)
		{
				G3.Magazin += Mathf.FloorToInt (toAddAmmo.x + PlayerPrefs.GetInt ("G3Ammo", 0));
				RPG.Magazin += Mathf.FloorToInt (toAddAmmo.y + PlayerPrefs.GetInt ("RPGAmmo", 0));

		}

		/// <summary>
		/// Adds saved leftover ammo to the reserves, then loads each gun from its reserve up to
		/// capacity; with G3.Magazin at 300 the G3 loads 150 and keeps 150, and with 40 it loads
		/// all 40.
		/// </summary>
		private void IntiatingAmmo ()
		{
				GetAmmo (new Vector2 (PlayerPrefs.GetInt ("G3RemainingBullet", 0), PlayerPrefs.GetInt ("RPGRemainingBullet", 0)));

				int toReloadG3 = Mathf.FloorToInt (Mathf.Clamp (G3.BulletCapacity, 0, G3.Magazin));
				G3.Bullet += toReloadG3;
				G3.Magazin -= toReloadG3;

				int toReloadRPG = Mathf.FloorToInt (Mathf.Clamp (RPG.BulletCapacity, 0, RPG.Magazin));
				RPG.Bullet = toReloadRPG;
				RPG.Magazin -= toReloadRPG;
		}

		/// <summary>
		/// Tops both guns up to capacity from their reserves; with the G3 at 100 of 150 and 20 in
		/// reserve it loads 20, and a full gun loads 0 because the demand is clamped at 0.
		/// </summary>
		public void miniInitatigAmmo ()
		{
				int toReload = G3.BulletCapacity - G3.Bullet;
				int toReloadReallyPossible = Mathf.FloorToInt (Mathf.Clamp (toReload, 0, G3.Magazin));
				G3.Bullet += toReloadReallyPossible;
				G3.Magazin -= toReloadReallyPossible;

				toReload = RPG.BulletCapacity - RPG.Bullet;
				toReloadReallyPossible = Mathf.FloorToInt (Mathf.Clamp (toReload, 0, RPG.Magazin));
				RPG.Bullet += toReloadReallyPossible;
				RPG.Magazin -= toReloadReallyPossible;
		}

		/// <summary>
		/// Replaces the reserves rather than adding to them; a missing "FirstGameEver" key counts
		/// as a first game because the default is 1.
		/// </summary>
		private void GiveBonunceAmmo ()
		{
				if (PlayerPrefs.GetInt ("FirstGameEver", 1) == 1) {
						G3.Magazin = 300;
						RPG.Magazin = 10;
				}
		}

		//Eveents
		void OnEnable ()
		{
				// Subscribed only while enabled, so a disabled component is not reset through the
				// static event.
				HUDManager.OnresetGame += ResetGame;
		}

		void OnDisable ()
		{
				HUDManager.OnresetGame -= ResetGame;
		}

		#endregion


		void Start ()
		{
				// WeaponConstructor must run first because it fills the weapon data and sets
				// currentWeapon to AK47; the bonus must come before IntiatingAmmo so the saved
				// ammo is added on top of it.
				GunInitTime = Time.time;
				WeaponConstructor ();
				if (PlayerPrefs.GetInt ("FirstGameEver", 1) == 1) {
						GiveBonunceAmmo ();
				}
				IntiatingAmmo ();

				_numberofbullet = currentWeapon.BulletCapacity;
				anim = GetComponent<Animator> ();
				ErrorRate = currentWeapon.MinGunError;


				HUDManager.updateNBullet (_numberofbullet, currentWeapon.Magazin, currentWeapon.isInfinit);

				// Awake ran before WeaponConstructor set AK47.FringSound, so the clips are
				// assigned here.
				ShootAudioSource [0].clip = AK47.FringSound;
				ShootAudioSource [1].clip = AK47.FringSound;
				ShootAudioSource [2].clip = AK47.FringSound;
				ShootAudioSource [3].clip = AK47.FringSound;
		}

		/// <summary>
		/// Firing continues until FinishFiring, a dead player or an empty gun ends the Fire loop.
		/// </summary>
		public void FireBullet ()
		{
				isFiring = true;

				StartCoroutine ("Fire");
		}

		/// <summary>
		/// Ends the burst and starts easing back the camera kick, the firing zoom, the crosshair
		/// spread and ErrorRate.
		/// </summary>
		public void FinishFiring ()
		{
				StopCoroutine ("Fire");
				anim.SetBool ("isfiring", false);
				isFiring = false;

				//waiting a few next must reset the camera to real position
				StartCoroutine ("GunShockCancel");
				// The RPG has no Muzle assigned in WeaponConstructor, so the flash is touched only
				// for guns.
				if (!currentWeapon.Rocket) {
						currentWeapon.Muzle.SetActive (false);
				}


				StopCoroutine ("CameraZoom");
				// Skipped when scoped, so the scope's field of view is not pulled back to 60.
				if (canZoom) {
						StartCoroutine ("CameraZoomOut");
				}

				StopCoroutine ("CursorIncreaseErr");
				StartCoroutine ("CursorDecreaseErr");
				StopCoroutine ("ErrorRateIncrease");
				StartCoroutine ("ErrorRateDecrease");
		}

		private void WeaponConstructor ()
		{
				// IDGun doubles as the index that WeaponSwitch and the analytics counters use, so
				// it must stay 0, 1 and 2 for AK47, RPG and G3. Guns and audios must hold at least
				// 3 and 6 entries, FiringMuzzle at least 2.
				AK47.IDGun = 0;
				AK47.damage = 50;
				AK47.FiringRate = 0.1f;
				AK47.BulletCapacity = 30;
				AK47.FringSound = audios [0];
				AK47.ReloadSound = audios [1];
				AK47.Bullet = AK47.BulletCapacity;
				AK47.Gun = Guns [0];
				AK47.name = "AK";	
				AK47.Muzle = FiringMuzzle [0];
				AK47.gunJump = 0.1f;
				AK47.gunJumpSpeed = 4f;
				AK47.MinGunError = 2;
				AK47.MaxGunError = 4;
				// The AK never runs out, because its reserve is large and isInfinit stops reloads
				// from reducing it.
				AK47.Magazin = 10000;
				AK47.isInfinit = true;



				RPG.IDGun = 1;
				RPG.damage = 1800;
				// FiringRate is the wait between Fire ticks in seconds; 0.1 gives ten shots a
				// second, and 5 leaves the RPG waiting five seconds per tick.
				RPG.FiringRate = 5f;
				RPG.BulletCapacity = 1;
				RPG.FringSound = audios [2];
				RPG.ReloadSound = audios [3];
				RPG.Bullet = 0;
				RPG.Rocket = true;
				RPG.Gun = Guns [1];
				RPG.name = "RPG";
				RPG.gunJump = 1.5f;
				RPG.gunJumpSpeed = 8f;
				RPG.Magazin = 0;
				RPG.isInfinit = false;


				G3.IDGun = 2;
				G3.damage = 150;
				G3.FiringRate = 0.1f;
				G3.BulletCapacity = 150;
				G3.FringSound = audios [4];
				G3.ReloadSound = audios [5];
				G3.Bullet = 0;
				G3.Gun = Guns [2];
				G3.name = "G3";	
				G3.Muzle = FiringMuzzle [1];
				G3.gunJump = 0.18f;
				G3.gunJumpSpeed = 5f;
				G3.MinGunError = 3;
				G3.MaxGunError = 5;
				G3.Magazin = 0;

				currentWeapon = AK47;




		}

		void SetInfinitWeapon ()
		{
				if (PlayerPrefs.GetInt ("xr_563_8974_2015-12", 0) == 1) {
						RPG.isInfinit = true;
						RPG.Magazin = 100000;
				}

				if (PlayerPrefs.GetInt ("xg_568_8974_2015-10", 0) == 1) {
						G3.isInfinit = true;
						G3.Magazin = 100000;
				}

		}

		IEnumerator waitafewsecond ()
		{
				yield return new WaitForSeconds (5);
		}

		IEnumerator GunShockCancel ()
		{
				// Eases the camera kick back toward 0 by a deltaTime-scaled fraction each frame;
				// with gunJumpSpeed 4 at 60 fps a height of 0.5 drops to about 0.47 in one frame,
				// and the loop stops below 0.1.
				while (CameraShakeObj.transform.localPosition.y > 0.1 && !Player.isPlayerDead) {
						CameraShakeObj.transform.localPosition = new Vector3 (0, Mathf.Lerp (CameraShakeObj.transform.localPosition.y, 0, Time.deltaTime * currentWeapon.gunJumpSpeed), 2.778f);
						yield return null;
				}
		}

		void Awake ()
		{
				// Created here so the array is ready before Start and WeaponSwitch assign its
				// clips.
				ShootAudioSource [0] = AddAudio (AK47.FringSound, false, false, 1, 50);
				ShootAudioSource [1] = AddAudio (AK47.FringSound, false, false, 1, 50);
				ShootAudioSource [2] = AddAudio (AK47.FringSound, false, false, 1, 50);
				ShootAudioSource [3] = AddAudio (AK47.FringSound, false, false, 1, 50);
		}


		void Update ()
		{
				// Draws the aim ray in the Scene view only; the shot rays in Fire and ShootRocket
				// are cast separately.
				Ray ray = ActiveCam.ScreenPointToRay (new Vector3 (slightPosition.x * ActiveCam.pixelWidth, slightPosition.y * ActiveCam.pixelHeight, 0));
				Debug.DrawRay (ray.origin, ray.direction * GunRange, Color.blue);

				// Mouse input drives firing only when ShootWhitMouse is set; otherwise FireBullet
				// and FinishFiring must be called from outside.
				if (ShootWhitMouse) {
						if (Input.GetMouseButtonDown (0)) {
								FireBullet ();
						}
			
						if (Input.GetMouseButtonUp (0)) {
								FinishFiring ();
						}
				}
		}


		///here is the main Firing process
		IEnumerator Fire ()
		{
				// Cycles 0 to 3 across ShootAudioSource.
				int shootAudioSourceIndex = 0;
				//coroutin for every Delay time
				while (isFiring && !Player.isPlayerDead) {
						
						//generall mechanisim, if bullet on Magazine and not on reloading state
						if (currentWeapon.Bullet > 0 && !isReloading) {
								anim.SetBool ("isfiring", true);

								ShootAudioSource [shootAudioSourceIndex].Play ();
								shootAudioSourceIndex++;
								if (shootAudioSourceIndex >= 4)
										shootAudioSourceIndex = 0;

								// Keeps the kick from easing back while shots are still landing.
								StopCoroutine ("GunShockCancel");


								// Firing zoom and spread growth start only for guns and only when
								// not scoped; the spread growth is restarted, so one runs at a time.
								if (!currentWeapon.Rocket && !isZooming && canZoom) {
										StartCoroutine ("CameraZoom");
										StopCoroutine ("CursorIncreaseErr");
										StartCoroutine ("CursorIncreaseErr");
										StopCoroutine ("ErrorRateIncrease");
										StartCoroutine ("ErrorRateIncrease");
										

								}

								isFiring = true;

								//special mechanisim for rocket
								if (currentWeapon.Rocket) {
										// The rocket path fires once per press: FinishFiring
										// clears isFiring, so holding the button does not repeat
										// the shot.
										ShootRocket ();
										FinishFiring ();
										yield return null;
										StopCoroutine ("Fire");
								} else {



										currentWeapon.Muzle.SetActive (true);

										currentWeapon.Bullet--;
					
										if (currentWeapon.IDGun == 0)
												AnalyticsManager.AKShootedBullet += 1;
										else if (currentWeapon.IDGun == 2)
												AnalyticsManager.G3ShootedBullet += 1;

										HUDManager.updateNBullet (currentWeapon.Bullet, currentWeapon.Magazin, currentWeapon.isInfinit);

										//setting the gun jump condition
										Vector3 Error = new Vector3 (Random.Range (-ErrorRate, ErrorRate), Random.Range (-ErrorRate, ErrorRate), 0);
										// Pushes the camera holder up toward gunJump by part of
										// the gap on each shot, so the kick builds over a burst.
										CameraShakeObj.transform.localPosition = new Vector3 (0, Mathf.Lerp (CameraShakeObj.transform.localPosition.y, currentWeapon.gunJump, Time.deltaTime * currentWeapon.gunJumpSpeed), 2.778f);

										//hiting the enemy or the ground and giving it the gun damage
										Ray ray = ActiveCam.ScreenPointToRay (new Vector3 (slightPosition.x * ActiveCam.pixelWidth, slightPosition.y * ActiveCam.pixelHeight, 0) + Error);
										RaycastHit hit;
					
										// A miss, or a target beyond GunRange, still uses up the
										// bullet.
										if (Physics.Raycast (ray, out hit, GunRange)) {
												if (hit.transform.tag == "Enemy") {
						
														hit.transform.SendMessage ("hit", currentWeapon.damage);
														// The index wraps before use, so it cycles 0, 1, 2
														// over the blood pool, and ParticleDisabler switches
														// each effect off after 1 second.
														if (bloodIndex > 2) {
																bloodIndex = 0;
														}
														//instantiating the blood
														GameObject bloodfx = PullManager.BloodPull [bloodIndex];
														bloodfx.transform.position = hit.point;
														bloodfx.transform.rotation = Quaternion.LookRotation (hit.normal);
														bloodfx.SetActive (true);
														bloodfx.GetComponent<ParticleSystem> ().Play ();

														StartCoroutine (ParticleDisabler (PullManager.BloodPull [bloodIndex].gameObject, 1));

														bloodIndex++;

												}

												// Vehicles get the same damage message, with metal
												// sparks switched off after 2 seconds.
												if (hit.transform.tag == "Vehicle") {
														hit.transform.SendMessage ("hit", currentWeapon.damage);
														if (MetalIndex > 2) {
																MetalIndex = 0;
														}

														GameObject metalImpact = PullManager.MetalImpactPull [MetalIndex];
														metalImpact.transform.position = hit.point;
														metalImpact.transform.rotation = Quaternion.LookRotation (hit.normal);
														metalImpact.SetActive (true);
														metalImpact.GetComponent<ParticleSystem> ().Play ();

														StartCoroutine (ParticleDisabler (PullManager.MetalImpactPull [MetalIndex].gameObject, 2));
					
														MetalIndex++;
												}

												// Hit counters for AK and G3 accuracy; rocket shots
												// never reach this branch.
												if (hit.transform.tag == "Enemy" || hit.transform.tag == "Vehicle") {
														if (currentWeapon.IDGun == 0)
																AnalyticsManager.AKHitedBullet += 1;
														else if (currentWeapon.IDGun == 2)
																AnalyticsManager.G3HitedBullet += 1;
												}

					
						
												if (hit.transform.tag == "Ground") {
														// Ground impacts cycle over five pooled effects and
														// are reused when the index comes round, rather than
														// timed out.
														if (ImpactIndex > 4) {
																ImpactIndex = 0;
														}
						
														GameObject imp = PullManager.ImpactPull [ImpactIndex];
														imp.transform.position = hit.point;
														imp.transform.rotation = Quaternion.LookRotation (hit.normal);
														imp.SetActive (true);
														imp.GetComponent<ParticleSystem> ().Play ();
						
													
														ImpactIndex++;
												}
					
										}
								}



						} else if (!isReloading && currentWeapon.Bullet <= 0 && !currentWeapon.Rocket) {
								// An empty gun ends the burst and starts a reload; the RPG is
								// excluded because AutoReloadRPG handles its reload.
								FinishFiring ();
								StartCoroutine ("Reloading");
						}

						yield return new WaitForSeconds (currentWeapon.FiringRate);
				}

		}

		void ShootRocket ()
		{
				// Blocks a second shot while the fire animation is still playing.
				if (!anim.GetCurrentAnimatorStateInfo (0).IsName ("RPGFire")) {
						currentWeapon.Bullet -= 1;
						AnalyticsManager.RPGShootedBullet += 1;
						HUDManager.updateNBullet (currentWeapon.Bullet, currentWeapon.Magazin, currentWeapon.isInfinit);

						anim.Play (currentWeapon.name + "Fire", 0);
						StartCoroutine (AutoReloadRPG ());
						Ray ray = ActiveCam.ScreenPointToRay (new Vector3 (slightPosition.x * ActiveCam.pixelWidth, slightPosition.y * ActiveCam.pixelHeight, 0));
						RaycastHit hit;

						// The pooled rocket is disabled, moved and re-enabled so its OnEnable
						// restores its visuals at the launcher's position.
						GameObject myRocket = PullManager.RocketPull [PullManager.RocketIndex];
						myRocket.SetActive (false);

						myRocket.transform.position = rocket.transform.position;
						myRocket.transform.rotation = rocket.transform.rotation;

						rocket.SetActive (false);
						myRocket.SetActive (true);

						// Round-robin over the rocket pool; with three rockets the index runs 0,
						// 1, 2, 0.
						if (PullManager.RocketIndex < PullManager.RocketPull.Length - 1) {
								PullManager.RocketIndex += 1;
						} else {
								PullManager.RocketIndex = 0;
						}


						//creating  rocket
						myRocket.SendMessage ("Shoot", ray.direction);

						//the explosion pos
						if (Physics.Raycast (ray, out hit)) {
								// Gives the rocket the aimed surface so its explosion is placed
								// there; when the ray hits nothing this message is not sent.
								myRocket.SendMessage ("expPos", hit);
						}
				}
		}

		/// <summary>
		/// Waits briefly so the RPGFire state has begun, then waits until its normalizedTime
		/// reaches 1 at the end of the clip.
		/// </summary>
		IEnumerator AutoReloadRPG ()
		{
				//wait until max gun jump
				yield return new WaitForSeconds (0.1f);
				while (anim.GetCurrentAnimatorStateInfo (0).normalizedTime < 1) {
						yield return null;
				}


				// Reloads only if the player is still on the RPG, still in RPGFire and has reserve
				// left; with no reserve the launcher returns to idle, empty.
				if (currentWeapon.name == "RPG" && currentWeapon.Magazin > 0 && anim.GetCurrentAnimatorStateInfo (0).IsName ("RPGFire")) {
						StartCoroutine ("Reloading");
				}

				if (currentWeapon.name == "RPG" && currentWeapon.Magazin <= 0) {
						anim.Play (currentWeapon.name + "Idle");
				}

		}

		public void NextWeaopen ()
		{
				if (!Player.isPlayerDead) {
						// Switching during a reload skips the take-out animation; WeaponSwitch
						// wraps an index of 3 back to 0.
						if (anim.GetCurrentAnimatorStateInfo (0).IsName (currentWeapon.name + "Reload")) {
								StartCoroutine (WeaponSwitch (currentWeapon.IDGun + 1, true));
						} else {
								StartCoroutine (WeaponSwitch (currentWeapon.IDGun + 1, false));
						}
						
				}

		}

		public void PreviousWeapon ()
		{

				// Going back is allowed only from the idle state; an index of -1 wraps to 2.
				if (anim.GetCurrentAnimatorStateInfo (0).IsName (currentWeapon.name + "Idle")) {
						StartCoroutine (WeaponSwitch (currentWeapon.IDGun - 1, false));
				}



		}

		public IEnumerator WeaponSwitch (int GunIndex, bool wasReloading)
		{

				// A stopped reload transfers no ammo, because the transfer happens only after its
				// animation; FinishRealoding then clears the reload flags.
				StopCoroutine ("Reloading");
				FinishRealoding ();

				if (GunIndex < 0) {
						GunIndex = 2;
				}
		
				if (GunIndex > 2) {
						GunIndex = 0;
				}

				// Reports the time spent on the outgoing weapon and restarts the clock for the
				// next one.
				_analyticManager.TimeOnWeapon (currentWeapon.IDGun, Time.time - GunInitTime);
				GunInitTime = Time.time;

				float normTime = 0;
				if (!wasReloading) {
						anim.Play (currentWeapon.name + "TakeOut");
			
						// Yields before reading, so the state reflects the take-out clip, then
						// waits until that clip has played once.
						while (normTime <= 1) {
								yield return null;
								normTime = anim.GetCurrentAnimatorStateInfo (0).normalizedTime;
				
						}
				} else {
						// Stops the reload sound started by Reloading.
						GetComponent<AudioSource> ().Stop ();
				}
		
		
				switch (GunIndex) {
				case 0:
						currentWeapon.Gun.SetActive (false);
						currentWeapon = AK47;
						currentWeapon.Gun.SetActive (true);
						
						anim.Play (currentWeapon.name + "TakeIN");
			
			
						ShootAudioSource [0].clip = currentWeapon.FringSound;
						ShootAudioSource [1].clip = currentWeapon.FringSound;
						ShootAudioSource [2].clip = currentWeapon.FringSound;
						ShootAudioSource [3].clip = currentWeapon.FringSound;
						break;
				case 1:
						currentWeapon.Gun.SetActive (false);
						currentWeapon = RPG;
		
						currentWeapon.Gun.SetActive (true);
			
						// The launcher rocket is shown only if the RPG is loaded.
						if (currentWeapon.Bullet != 0) {
								rocket.SetActive (true);
						}
			
						anim.Play (currentWeapon.name + "TakeIN");

			
						ShootAudioSource [0].clip = currentWeapon.FringSound;
						ShootAudioSource [1].clip = currentWeapon.FringSound;
						ShootAudioSource [2].clip = currentWeapon.FringSound;
						ShootAudioSource [3].clip = currentWeapon.FringSound;

						break;
				case 2:
			

						currentWeapon.Gun.SetActive (false);

						currentWeapon = G3;
						currentWeapon.Gun.SetActive (true);

					
			
						anim.Play (currentWeapon.name + "TakeIN");



			
						ShootAudioSource [0].clip = currentWeapon.FringSound;
						ShootAudioSource [1].clip = currentWeapon.FringSound;
						ShootAudioSource [2].clip = currentWeapon.FringSound;
						ShootAudioSource [3].clip = currentWeapon.FringSound;

						break;
				}
		

				//updating UI the HUDManager
				HUDManager.updateNBullet (currentWeapon.Bullet, currentWeapon.Magazin, currentWeapon.isInfinit);
		
				hudManager.ChangeGunHUD (GunIndex);
		}


		//reloading function responsible for every thing happen on reloaing
		public void GUNReload ()
		{
				StartCoroutine ("Reloading");
		}

		public IEnumerator Reloading ()
		{

				// Does nothing with an empty reserve or a dead player; clearing isFiring makes any
				// running Fire loop end on its next tick.
				if (currentWeapon.Magazin > 0 && !Player.isPlayerDead) {
						if (!currentWeapon.Rocket) {
								currentWeapon.Muzle.SetActive (false);
						}
						isReloading = true;

						AudioSource audioSource = GetComponent<AudioSource> ();

						audioSource.clip = currentWeapon.ReloadSound;

						audioSource.Play ();

						isFiring = false;
						anim.SetBool ("isfiring", false);
						anim.SetBool ("isReloading", true);
						anim.Play (currentWeapon.name + "Reload");

						float ReloadTime = 0;

						// Waits until the reload clip's normalizedTime passes 1; for the RPG the
						// launcher rocket reappears once the clip is past halfway.
						while (ReloadTime <= 1) {
								yield return null;
								ReloadTime = anim.GetCurrentAnimatorStateInfo (0).normalizedTime;

								//fix the error time error if the choisse reloading time is smale
								if (currentWeapon.Rocket && ReloadTime > 0.5f && !rocket.activeInHierarchy && currentWeapon.Magazin != 0)
										rocket.SetActive (true);
						}
				
						// Loads what is missing, capped by the reserve: a G3 with 0 of 150 and 90
						// in reserve loads 90 and is left with 0.
						int demandBullet = currentWeapon.BulletCapacity - currentWeapon.Bullet;
						int reloadedBullet = Mathf.FloorToInt (Mathf.Clamp (demandBullet, 0, currentWeapon.Magazin));
			
						currentWeapon.Bullet += reloadedBullet;
						if (!currentWeapon.isInfinit) {
								currentWeapon.Magazin -= reloadedBullet;
						}
			
						isReloading = false;
						anim.SetBool ("isReloading", false);

						HUDManager.updateNBullet (currentWeapon.Bullet, currentWeapon.Magazin, currentWeapon.isInfinit);

				}
		}

		/// <summary>
		/// Adds to the reserves only; the HUD refresh shows the change only when the current weapon
		/// is the G3 or the RPG.
		/// </summary>
		public void AddAmmo (int G3Bull, int intRPGRock)
		{
				G3.Magazin += G3Bull;
				RPG.Magazin += intRPGRock;

				HUDManager.updateNBullet (currentWeapon.Bullet, currentWeapon.Magazin, currentWeapon.isInfinit);

		}

		/// <summary>
		/// Clears the flags but leaves any Reloading coroutine running; WeaponSwitch stops that
		/// coroutine before calling this.
		/// </summary>
		public void FinishRealoding ()
		{
				anim.SetBool ("isReloading", false);
				isReloading = false;
		}


		/// <summary>
		/// Resets only the animator to the AK take-in; the weapon data is left as it is.
		/// </summary>
		private void ResetGame ()
		{
				anim.SetBool ("isfiring", false);
				anim.SetBool ("isReloading", false);
				anim.Play ("AKTakeIN");
		}

		/// <summary>
		/// Set while the firing zoom runs, so Fire does not restart it on every shot.
		/// </summary>
		private bool isZooming = false;

		IEnumerator CameraZoom ()
		{
				isZooming = true;

				// Lerp only approaches its target, so the field of view is snapped to 55 once it
				// is within 0.5, which ends the loop.
				while (ActiveCam.fieldOfView > 55f) {
						ActiveCam.fieldOfView = Mathf.Lerp (ActiveCam.fieldOfView, 55f, Time.deltaTime * 10);
						if (ActiveCam.fieldOfView <= 55.5f) {
								ActiveCam.fieldOfView = 55f;
						}

						yield return null;
				}

				isZooming = false;
		} 

		IEnumerator CameraZoomOut ()
		{
				// Cleared here because FinishFiring stops CameraZoom before it can clear the flag
				// itself; the snap at 59.3 ends the loop.
				isZooming = false;
				while (ActiveCam.fieldOfView < 60f) {
						ActiveCam.fieldOfView = Mathf.Lerp (ActiveCam.fieldOfView, 60f, Time.deltaTime * 10);
						if (ActiveCam.fieldOfView >= 59.3f) {
								ActiveCam.fieldOfView = 60f;
						}
						yield return null;
				}
		}
		//call back to add cursor error

		private float UIdisplasement = 0;

		/// <summary>
		/// UIdisplasement tracks how far each of the four crosshair pieces has moved outward. The
		/// step is fixed from the first frame's deltaTime, and for the AK the spread grows until
		/// the offset reaches 14, which is MaxGunError plus 10.
		/// </summary>
		IEnumerator CursorIncreaseErr ()
		{
				float deltaPos = 8 * Time.deltaTime;

				while (UIdisplasement < currentWeapon.MaxGunError + 10) {
						UIdisplasement += deltaPos;

						gunSights [0].rectTransform.anchoredPosition += new Vector2 (0, deltaPos);
						gunSights [1].rectTransform.anchoredPosition += new Vector2 (deltaPos, 0);
						gunSights [2].rectTransform.anchoredPosition -= new Vector2 (0, deltaPos);
						gunSights [3].rectTransform.anchoredPosition -= new Vector2 (deltaPos, 0);
		
						yield return null;
				}
		}

		/// <summary>
		/// Pulls the pieces back with a larger step until the offset is 0.3 or less.
		/// </summary>
		IEnumerator CursorDecreaseErr ()
		{
				float deltaPos = 10 * Time.deltaTime;

				while (UIdisplasement > 0.3f) {
						UIdisplasement -= deltaPos;
						gunSights [0].rectTransform.anchoredPosition -= new Vector2 (0, deltaPos);
						gunSights [1].rectTransform.anchoredPosition -= new Vector2 (deltaPos, 0);
						gunSights [2].rectTransform.anchoredPosition += new Vector2 (0, deltaPos);
						gunSights [3].rectTransform.anchoredPosition += new Vector2 (deltaPos, 0);

						yield return null;
				}
		}

		IEnumerator ErrorRateIncrease ()
		{
				// ErrorRate rises 1.5 per second, so the AK goes from 2 to 4 in about 1.3 seconds.
				while (ErrorRate < currentWeapon.MaxGunError) {
						ErrorRate += 1.5f * Time.deltaTime;
						yield return null;
				}
		}

		IEnumerator ErrorRateDecrease ()
		{
				// Falls 2 per second back to MinGunError.
				while (ErrorRate > currentWeapon.MinGunError) {
						ErrorRate -= 2f * Time.deltaTime;
						yield return null;
				}
		}


		public void ZoomManager ()
		{
				// Toggles the scope; canZoom true means not scoped.
				if (canZoom) {
						StartCoroutine ("ZoomIN");
				} else {
						StartCoroutine ("ZoomOut");
				}
		}

		IEnumerator ZoomIN ()
		{
				canZoom = false;
				float initTime = Time.time;
				float initActiveFieldofView = ActiveCam.fieldOfView;

				// The duration shrinks the narrower the view already is: from 60 it is 0.5 s, and
				// from 55 it is 0.375 s.
				float duration = 1 - ((60 - ActiveCam.fieldOfView) / 20);
				duration *= 0.5f;

				float initGunFieldOfview = GunCamera.fieldOfView;

				while (Time.time < initTime + duration) {
						// The main camera narrows to 30 and the gun camera to 45 over that
						// duration.
						ActiveCam.fieldOfView = Mathf.Lerp (initActiveFieldofView, 30, (Time.time - initTime) / duration);
						GunCamera.fieldOfView = Mathf.Lerp (initGunFieldOfview, 45, (Time.time - initTime) / duration);
						yield return null;
				}

		}

		IEnumerator ZoomOut ()
		{
		
				float initTime = Time.time;
				float initActiveFieldofView = ActiveCam.fieldOfView;

				// From 30 the zoom-out takes 0.5 s, and from 45 it takes 0.25 s.
				float duration = (60 - ActiveCam.fieldOfView) / 30f;
				duration *= 0.5f;

				float initGunFieldOfview = GunCamera.fieldOfView;

				while (Time.time < initTime + duration) {
						ActiveCam.fieldOfView = Mathf.Lerp (initActiveFieldofView, 60, (Time.time - initTime) / duration);
						GunCamera.fieldOfView = Mathf.Lerp (initGunFieldOfview, 60, (Time.time - initTime) / duration);
						yield return null;
			
				}

				canZoom = true;
		}

		/// <summary>
		/// Returns a pooled effect to its pool after DisableTime seconds.
		/// </summary>
		IEnumerator ParticleDisabler (GameObject myObject, int DisableTime)
		{
				yield return new WaitForSeconds (DisableTime);
				myObject.SetActive (false);
		}
}
