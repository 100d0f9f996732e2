// The game scene, "Scene 3": waves, enemies, weapons and scoring, run as the start program builds it.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Read through World.Get on every use and never stored in a field, so nothing is held over
	/// from one World.Load to the next, including a second load within the same test.
	/// </summary>
	static Player Player { get { return World.Get<Player>(); } }
	static PlayerShooting Shooter { get { return World.Get<PlayerShooting>(); } }
	static SmartWaveManager Waves { get { return World.Get<SmartWaveManager>(); } }

	/// <summary>
	/// Spawn points are looked up by name, from "SpawnPoint 0" to "SpawnPoint 2"; every helper
	/// below reads indices 0 to 2 only.
	/// </summary>
	static smartSpawnPoint Point(int i) { return World.Find("SpawnPoint " + i).GetComponent<smartSpawnPoint>(); }

	[Fact]
	public void WavesCycleThroughTheStagesAndGrantAmmoForTheNext()
	{
		World.Load(Scenes.Game);
		World.WaveOut();
		// After the first wave goes out, all three infantry are expected at the first spawn point
		// and none at the other two.
		Assert.Equal(new[] { 3f, 0f, 0f }, Enumerable.Range(0, 3).Select(i => Point(i).Infatry.Number));
		Assert.True(World.Shown("Carrier 0"));
		Assert.False(World.Shown("Carrier 1"));
		string stages = "";
		// Each pass saves the wave info before clearing the wave, so StateNumber records the stage
		// of the wave just played; PlayerPrefs.GetInt gives 0 if the key is missing or holds a
		// float.
		for (int wave = 1; wave <= 8; wave++)
		{
			Waves.SaveWaveInfo();
			stages += PlayerPrefs.GetInt("StateNumber") + " ";
			World.ClearWave();
			if (wave == 1)
			{
				Assert.Equal("Wave 2  +2 G3  +1 RPG", World.Text("NextWave"));
				Assert.Equal("2", World.Text("Wave"));
				// The Easy stage's first infantry value grows from 3 to 4 after a wave is cleared
				// without heavy damage; the next test expects it to stay at 3 when the player is
				// hurt badly.
				Assert.Equal(4f, Waves.EasyState.InfantryProperty[0]);
				// A first game's bonus, 300 G3 and 10 RPG, plus the grant.
				Assert.Equal(300 + 2, Shooter.G3.Bullet + Shooter.G3.Magazin);
				Assert.Equal(10 + 1, Shooter.RPG.Bullet + Shooter.RPG.Magazin);
				// The bodies of the last wave are cleared away when the next one begins.
				Assert.DoesNotContain(Engine.FindAll<ZombiScript>(), z => z.gameObject.activeSelf);
			}
			World.WaveOut();
		}
		// Eight waves walk through stages 0 to 6, and the eighth wraps back to 0.
		Assert.Equal("0 1 2 3 4 5 6 0 ", stages);
	}

	[Fact]
	public void HeavyDamageKeepsTheStageValuesForTheNextWave()
	{
		World.Load(Scenes.Game);
		World.WaveOut();
		// Thirteen damage against a full health of 14 leaves 1, which is expected to count as
		// heavy damage for the wave.
		Player.SendMessage("recieveDamage", 13f);
		World.ClearWave();
		Assert.Equal(3f, Waves.EasyState.InfantryProperty[0]);
		// Three enemies of the wave are still counted in the train after the wave is cleared.
		Assert.Equal(3, SmartWaveManager.enemiesinTrain);
	}

	[Fact]
	public void EnemiesAreSharedOverTheSpawnPointsInPoolSlices()
	{
		World.Load(Scenes.Game);
		// Formats each point's share as count[lower,upper), the half-open slice of the enemy pool
		// that point draws from.
		string Spread(System.Func<smartSpawnPoint, smartSpawnPoint.EnemyProps> kind)
		{
			return string.Join(" ", Enumerable.Range(0, 3).Select(i => kind(Point(i))).Select(p => p.Number + "[" + p.PullLowerIndext + "," + p.PullUpperIndext + ")"));
		}
		// The first value is the enemy count and the second becomes each point's Speed, as the
		// check on Point(2) shows; the last two values are not checked here.
		Waves.thisState.InfantryProperty = new[] { 7f, 7f, 100f, 0.5f };
		Waves.thisState.VehicleProperty = new[] { 8f, 9f, 1400f, 0.5f };
		Waves.thisState.TankProperty = new[] { 1f, 9f, 3000f, 0.5f };
		Waves.SendMessage("EnemyDistrobiute");
		// Worked split: 7 infantry over three points gives ceil(7/3) = 3 to each point in turn
		// until the count runs out, so 3, 3 and 1, with each slice starting where the one before
		// it ends. Eight vehicles give 3, 3 and 2, and one tank gives 1, 0 and 0, with the empty
		// points getting the empty slice [1,1).
		Assert.Equal("3[0,3) 3[3,6) 1[6,7)", Spread(p => p.Infatry));
		Assert.Equal("3[0,3) 3[3,6) 2[6,8)", Spread(p => p.Vehicle));
		Assert.Equal("1[0,1) 0[1,1) 0[1,1)", Spread(p => p.Tank));
		Assert.Equal(7f, Point(2).Infatry.Speed);

		// A fractional count of 13.6 is taken as 13 and split as ceil(13/3) = 5, then 5, then the
		// remaining 3.
		Waves.thisState.InfantryProperty = new[] { 13.6f, 7f, 100f, 0.5f };
		Waves.SendMessage("EnemyDistrobiute");
		Assert.Equal("5[0,5) 5[5,10) 3[10,13)", Spread(p => p.Infatry));
	}

	[Fact]
	public void SavedWaveInfoLoadsBackWithTheStageWrapped()
	{
		World.Load(Scenes.Game);
		// One Easy value and one Hard value are changed so that the round trip through PlayerPrefs
		// can be seen.
		Waves.EasyState.InfantryProperty[0] = 5f;
		Waves.HardState.TankProperty[3] = 0.7f;
		Waves.SaveWaveInfo();
		// Before any wave has gone out, the saved stage is 6, the last of stages 0 to 6, and the
		// wave number is 0.
		Assert.Equal(6, PlayerPrefs.GetInt("StateNumber"));
		Assert.Equal(0, PlayerPrefs.GetInt("WaveNumber"));
		Waves.EasyState.InfantryProperty[0] = 1f;
		Waves.HardState.TankProperty[3] = 0f;
		// Loading puts the saved values back over the changed ones.
		Waves.LoadWaveInfo();
		Assert.Equal(5f, Waves.EasyState.InfantryProperty[0]);
		Assert.Equal(0.7f, Waves.HardState.TankProperty[3]);
		Waves.SaveWaveInfo();
		// After the load, the next save reports stage 5, one below the 6 saved before it.
		Assert.Equal(5, PlayerPrefs.GetInt("StateNumber"));
	}

	[Fact]
	public void TuningDownloadSetsTheCoefficientsAndStoresTheLimits()
	{
		// The server answers with three G3 and three RPG coefficients and one limit for each of
		// the three stages.
		using (TuningServer server = new TuningServer("{\"G31\":1.5,\"G32\":0.2,\"G33\":0.2,\"RPG1\":2,\"RPG2\":0.5,\"RPG3\":0.5,\"ELimit\":0.3,\"NLimit\":0.6,\"HLimit\":0.9}"))
		{
			// HostOverride keeps the path and query of each WWW request made after it, but sends
			// the request to the local server instead.
			World.Load(Scenes.Game, () => WWW.HostOverride = server.Address);
			// The server is only needed until the download's success message is logged; leaving
			// the using block disposes it.
			World.Until(() => World.Logged("Loaded following JSON string") || World.Wait());
		}
		// Coefficients are stored as floats under their names with EKC in front, and the limits
		// under their own names, so GetFloat finds them.
		Assert.Equal(1.5f, PlayerPrefs.GetFloat("EKCG31"));
		Assert.Equal(2f, PlayerPrefs.GetFloat("EKCRPG1"));
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("ELimit"));
		Assert.Equal(0.9f, PlayerPrefs.GetFloat("HLimit"));
		// The first wave may be out before the download ends.
		World.Until(() => SmartWaveManager.wavenumber == 2);
		World.ClearWave();
		// Four infantry of 110 HP for the next wave: 4*110*1.5/150 = 4.4 and 4*110*2/1800 = 0.49.
		Assert.Equal("Wave 2  +5 G3  +1 RPG", World.Text("NextWave"));
	}

	[Fact]
	public void FailedTuningDownloadKeepsTheStoredValues()
	{
		// A coefficient is stored before the scene starts; the wait is for the Debug.LogError
		// output, which starts with "ERROR: ", from the failed download.
		World.Load(Scenes.Game, () => PlayerPrefs.SetFloat("EKCG31", 0.9f));
		World.Until(() => World.Logged("ERROR: ") || World.Wait());
		Assert.Equal(0.9f, PlayerPrefs.GetFloat("EKCG31"));
		// ELimit was never stored, so GetFloat falls back to the given default of -1 rather than
		// 0.
		Assert.Equal(-1f, PlayerPrefs.GetFloat("ELimit", -1f));
	}

	[Fact]
	public void LeavingTheGameSavesProgressForTheMenuAndContinue()
	{
		// Four RPG rounds are stored before the scene starts, so the RPGAmmo saved on leaving can
		// be compared.
		World.Load(Scenes.Game, () => PlayerPrefs.SetInt("RPGAmmo", 4));
		World.WaveOut();
		World.ClearWave();
		World.WaveOut();
		// The G3 and RPG reserves and the RPG rounds loaded are read just before the scene
		// changes.
		int g3 = Shooter.G3.Magazin, rpg = Shooter.RPG.Magazin, rpgLoaded = Shooter.RPG.Bullet;
		// Leaving for the menu is expected to save the wave, the score as HighScore and both
		// weapons' ammunition, which can be read once a frame has run.
		Engine.LoadScene(Scenes.Menu);
		Engine.Frame();
		Assert.Equal(2, PlayerPrefs.GetInt("WaveNumber"));
		Assert.Equal(300, PlayerPrefs.GetInt("HighScore"));
		Assert.Equal(rpg, PlayerPrefs.GetInt("RPGAmmo"));
		Assert.Equal(rpgLoaded, PlayerPrefs.GetInt("RPGRemainingBullet"));
		// The menu shows the saved values, giving each weapon's ammo as its reserve plus the
		// rounds left loaded.
		Assert.Equal("2", World.Text("LastWaveNumber"));
		Assert.Equal("300", World.Text("HighScore"));
		Assert.Equal((rpg + rpgLoaded).ToString(), World.Text("RPGAmmo"));
		Assert.Equal((g3 + PlayerPrefs.GetInt("G3RemainingBullet")).ToString(), World.Text("G3Ammo"));

		// Continue is expected to bring back wave 2 and the score of 300 once the game scene has
		// loaded and a frame has run.
		World.Find("Menu").SendMessage("OnBtnCountinueGame_Click");
		World.Until(() => Engine.sceneName == Scenes.Game);
		Engine.Frame();
		Assert.Equal(2, SmartWaveManager.wavenumber);
		Assert.Equal(300, SmartWaveManager.TotalScore);
	}

	[Fact]
	public void InfantryRunsFiresTwiceMovesOnAndDiesDisarmed()
	{
		World.Load(Scenes.Game);
		World.WaveOut();
		GameObject infantry = World.Find("Infantry 0");
		ZombiScript z = infantry.GetComponent<ZombiScript>();
		World.Until(() => infantry.activeSelf);
		Vector3 cover = World.Find("Cover 0a").transform.position;
		// The rifleman stays at its first cover until it has fired twice, and only then takes a
		// new destination.
		World.Until(() => z.Destination != cover);
		Assert.Equal(2, z.FiringMuzel[0].playCount);
		int shots = Engine.FindAll<ZombiScript>().Sum(e => e.FiringMuzel[0].playCount);
		int misses = SFXManager.InfantryMissSFX.Sum(s => s.playCount);
		// Each infantry shot either lands as one point of TakenDamage or plays one miss sound, so
		// hits plus misses equal the muzzle flashes of all riflemen.
		Assert.Equal(shots, (int)Player.TakenDamage + misses);
		Assert.Equal("RUN", infantry.GetComponent<Animator>().state);

		int left = SmartWaveManager.enemiesinTrain;
		// A kill by this hit is worth 300, shown as "+300" with "Disarmed!", and takes one enemy
		// off the train count.
		infantry.SendMessage("recieveDamage", new Vector3(500, 0, 1));
		Assert.Equal(300, SmartWaveManager.TotalScore);
		Assert.Equal("+300", World.Text("PlusScore"));
		Assert.Equal("Disarmed!", World.Text("Congrate"));
		Assert.Equal(left - 1, SmartWaveManager.enemiesinTrain);
		// The body stays for about 6 seconds: it is still active after 5.9 and gone after 6.1.
		Engine.Run(5.9f);
		Assert.True(infantry.activeSelf);
		Engine.Run(0.2f);
		Assert.False(infantry.activeSelf);
		Assert.Equal(new Vector3(124.9f, -96.8f, 56f), infantry.transform.position);

		// One killed while it stands up from a crouch fires no more, stays where it fell and
		// dies crouching.
		infantry = World.Find("Infantry 2");
		Animator anim = infantry.GetComponent<Animator>();
		// Waits for the stand-up animation, so that the kill lands in the middle of it.
		World.Until(() => anim.state == "From_squat_to_standing");
		shots = infantry.GetComponent<ZombiScript>().FiringMuzel[0].playCount;
		World.Kill(infantry);
		Vector3 fell = infantry.transform.position;
		Engine.Run(2f);
		// A rifleman killed while standing up fires no more shots and does not move during the
		// next two seconds.
		Assert.Equal(shots, infantry.GetComponent<ZombiScript>().FiringMuzel[0].playCount);
		Assert.Equal(fell, infantry.transform.position);
		Assert.Contains(anim.state, new[] { "Crouch_Death_01", "Die_squat" });
	}

	/// <summary>The Hard stage's kept values bring one vehicle and one tank.</summary>
	static void HardWave()
	{
		// Stage 6 and wave 7 are stored before the scene loads, so the first wave uses the Hard
		// stage.
		World.Load(Scenes.Game, () => { PlayerPrefs.SetInt("WaveNumber", 7); PlayerPrefs.SetInt("StateNumber", 6); }, true);
		World.WaveOut();
	}

	[Fact]
	public void VehicleAndTankAimFireTwiceDriveOnAndBurnWhenKilled()
	{
		HardWave();
		GameObject vehicle = World.Find("Vehicle 0"), tank = World.Find("Tank 0");
		VehicleControl v = vehicle.GetComponent<VehicleControl>(), t = tank.GetComponent<VehicleControl>();
		// One frame lets the vehicle take its first destination before it is read.
		Engine.Frame();
		Vector3 first = v.Destination;
		World.Until(() => v.Muzel.playCount == 1);
		Vector3 toPlayer = Player.transform.position - v.FiringPart.transform.position;
		// At its first shot, the vehicle's firing part points within 3 degrees of the player.
		Assert.True(Vector3.Angle(v.FiringPart.transform.forward, toPlayer) <= 3);
		World.Until(() => v.Destination != first);
		Assert.Equal(2, v.Muzel.playCount);
		World.Until(() => t.Muzel.playCount >= 2);
		// Every tank shot plays one tank bullet sound, counted over all the pooled sounds.
		Assert.Equal(t.Muzel.playCount, SFXManager.TankBulletSFX.Sum(s => s.playCount));

		int left = SmartWaveManager.enemiesinTrain;
		World.Kill(vehicle);
		// The score starts from the stored HighScore, so the difference is the vehicle's 800.
		Assert.Equal(800, SmartWaveManager.TotalScore - PlayerPrefs.GetInt("HighScore"));
		Assert.Equal(left - 1, SmartWaveManager.enemiesinTrain);
		// A killed vehicle swaps to the wreck mesh and the burnt material and shows its explosion
		// sprite; the wreck is gone after 10.1 seconds.
		Assert.Equal("wreck", v.Body.GetComponent<MeshFilter>().mesh.name);
		Assert.Equal("burnt", v.Body.GetComponent<Renderer>().material.name);
		Assert.True(v.ExplodeAnimationSprite.activeSelf);
		Engine.Run(10.1f);
		Assert.False(vehicle.activeSelf);

		AudioSource engine = tank.GetComponent<AudioSource>();
		// The tank's engine sound plays at full volume while the player is active and falls to 0.1
		// or less within a second of the player being turned off.
		Assert.Equal(1f, engine.volume);
		Player.gameObject.SetActive(false);
		Engine.Run(1f);
		Assert.True(engine.volume <= 0.1f);
	}

	[Fact]
	public void CarrierParksOpensAndReleasesItsRidersAndScoresThoseAboard()
	{
		World.Load(Scenes.Game);
		World.WaveOut();
		GameObject carrier = World.Find("Carrier 0");
		World.Until(() => World.Find("Infantry 0").activeSelf);
		Engine.Frame();
		Assert.False(carrier.GetComponent<NavMeshAgent>().enabled);
		Assert.True(carrier.GetComponent<NavMeshObstacle>().enabled);
		Assert.True(carrier.GetComponent<Animator>().parameters.ContainsKey("OpenDoor"));
		Assert.Equal(World.Find("Cover 0a").transform.position, World.Find("Infantry 0").GetComponent<NavMeshAgent>().destination);
		Assert.False(World.Find("Infantry 1").activeSelf);

		// Child 1 of the carrier takes a hit of 5000; the 400 scored covers the carrier and the
		// rider still aboard, that rider never comes out, and one enemy is left in the train.
		carrier.transform.GetChild(1).gameObject.SendMessage("hit", 5000f);
		Assert.Equal(400, SmartWaveManager.TotalScore);
		Assert.Equal(1, SmartWaveManager.enemiesinTrain);
		Engine.Run(3f);
		Assert.False(World.Find("Infantry 1").activeSelf);
	}

	[Fact]
	public void DeathLooksToTheSunTurnsControlsOffAndShowsGameOver()
	{
		World.Load(Scenes.Game);
		// Twenty damage against 14 health kills at once: the touch, mouse and sensor controls turn
		// off and the death music plays once.
		Player.SendMessage("recieveDamage", 20f);
		Assert.True(Player.isPlayerDead);
		Assert.Equal("death", Player.GetComponent<Animator>().state);
		Assert.False(World.Get<tuchControler>().enabled);
		Assert.False(World.Get<lookupMouse>().enabled);
		Assert.False(World.Get<MinimalSensorCamera>().enabled);
		Assert.Equal(1, World.Get<SFXManager>().DeathMusic.playCount);
		// Waits up to 20 for the game-over panel; by then the player's look point has reached the
		// sun position.
		World.Until(() => World.Shown("GameOverPanel"), 20);
		Assert.Equal(Player.sunPosition.position, Player.lookatpoint.position);
		Assert.True(World.Logged("Dead effect"));
		// After death, further hits are ignored: health stays at 14 - 20 = -6.
		Player.SendMessage("recieveDamage", 5f);
		Assert.Equal(-6f, Player.PlayerHealth);
	}

	[Fact]
	public void ArmorAndCoverCutHitsAndTheWaveDamageIsReported()
	{
		World.Load(Scenes.Game);
		Player.SendMessage("recieveDamage", 4f);
		Player.SendMessage("recieveDamage", 4f);
		// Two hits of 4 leave health at 6; the first call reports the wave's damage as 0.2857 and
		// the second call reports 0, so reading the value resets it.
		Assert.Equal(0.2857f, Player.NextWaveParamiter(), 3);
		Assert.Equal(0f, Player.NextWaveParamiter());
		Assert.Equal("BloodVFXHit 1", Player.bloodycam.state);

		// With 0.25 armour a hit of 4 costs 3 (health 6 to 3), a hit taken in cover costs nothing,
		// and after TakeCover again a hit of 2 costs 1.5 (health 3 to 1.5). TakenDamage adds up
		// what was taken: 4 + 4 + 3 + 0 + 1.5 = 12.5.
		Player.Armore = 0.25f;
		Player.SendMessage("recieveDamage", 4f);
		Assert.Equal(3f, Player.PlayerHealth);
		Player.TakeCover();
		Player.SendMessage("recieveDamage", 4f);
		Assert.Equal(3f, Player.PlayerHealth);
		Player.TakeCover();
		Player.SendMessage("recieveDamage", 2f);
		Assert.Equal(1.5f, Player.PlayerHealth);
		Assert.Equal(11f + 1.5f, Player.TakenDamage);
	}

	[Fact]
	public void LowHealthSoundsOnceAndHealthRegeneratesAfterTheCooldown()
	{
		World.Load(Scenes.Game);
		AudioSource ouch = World.Get<SFXManager>().OuchSFX;
		// Going from 14 to 6 health plays no sound; the hit down to 5 plays the low-health sound
		// once, and a later hit down to 4 does not play it again.
		Player.SendMessage("recieveDamage", 8f);
		Assert.Equal(0, ouch.playCount);
		Player.SendMessage("recieveDamage", 1f);
		Assert.Equal(1, ouch.playCount);
		Engine.Run(1.5f);
		Player.SendMessage("recieveDamage", 1f);
		Assert.Equal(1, ouch.playCount);
		// Health does not regenerate within 1.9 seconds of the last hit; 5.1 seconds after that it
		// is back to the full 14 and the bar is full.
		Engine.Run(1.9f);
		Assert.Equal(4f, Player.PlayerHealth);
		Engine.Run(5.1f);
		Assert.Equal(14f, Player.PlayerHealth);
		Assert.Equal(1f, World.Find("HealthBar").GetComponent<UnityEngine.UI.Image>().fillAmount);
	}

	[Fact]
	public void MouseFireAtTheHeadKillsWithBloodStatisticsAndZoom()
	{
		World.Load(Scenes.Game);
		World.WaveOut();
		GameObject infantry = World.Find("Infantry 0");
		World.Until(() => infantry.activeSelf);
		GameObject head = infantry.transform.GetChild(1).gameObject;
		// The shot and hit counts are static, so only the change from these readings is checked.
		int shot = AnalyticsManager.AKShootedBullet, hit = AnalyticsManager.AKHitedBullet;
		// Aims at child 1 of the rifleman; the first hit plays the first pooled blood effect.
		World.Aim(head);
		Engine.MouseDown(0);
		Engine.Frame();
		Assert.Equal(hit + 1, AnalyticsManager.AKHitedBullet);
		Assert.True(PullManager.BloodPull[0].activeSelf);
		Assert.Equal(1, PullManager.BloodPull[0].GetComponent<ParticleSystem>().playCount);
		// Keeps re-aiming every frame for up to 1 while the fire is held, until the kill scores.
		World.Until(() =>
		{
			World.Aim(head);
			return SmartWaveManager.TotalScore > 0;
		}, 1);
		Engine.MouseUp(0);
		Engine.Frame();
		// A headshot kill is worth 200 and shows "Headshot!"; firing narrows the view below 60
		// degrees, and a second later the view is back at 60 and the blood effect is inactive
		// again.
		Assert.Equal("200", World.Text("Score"));
		Assert.Equal("+200", World.Text("PlusScore"));
		Assert.Equal("Headshot!", World.Text("Congrate"));
		Assert.True(Shooter.ActiveCam.fieldOfView < 60);
		int fired = AnalyticsManager.AKShootedBullet - shot;
		// The AK counter shows the rounds loaded over ∞; it started at 30 and falls by the number
		// of shots counted.
		Assert.Equal((30 - fired) + " / ∞", World.Text("Bullets"));
		Engine.Run(1f);
		Assert.Equal(60f, Shooter.ActiveCam.fieldOfView);
		Assert.False(PullManager.BloodPull[0].activeSelf);

		// The sights spread 8 a second while the fire is held, past the end of the firing zoom.
		float sight = Shooter.gunSights[0].rectTransform.anchoredPosition.y;
		// Looks at an empty point, so the held fire hits nothing and the sights move only because
		// of the spread.
		World.Find("MainCamera").transform.LookAt(new Vector3(0, 0, 10));
		Engine.MouseDown(0);
		Engine.Run(1f);
		Assert.InRange(Shooter.gunSights[0].rectTransform.anchoredPosition.y - sight, 7.5f, 8.5f);
	}

	[Fact]
	public void EmptyGunReloadsAndWeaponsSwitchZoomAndTakeAmmo()
	{
		// FirstGameEver 0 withholds the first-game bonus, so the 200 stored G3 rounds are the only
		// ammunition besides the AK's.
		World.Load(Scenes.Game, () => { PlayerPrefs.SetInt("G3Ammo", 200); PlayerPrefs.SetInt("FirstGameEver", 0); });
		// With two rounds left, holding fire empties the AK; it then reloads itself to 30, and its
		// reserve reads 10000, shown as ∞.
		Shooter.AK47.Bullet = 2;
		World.Find("MainCamera").transform.LookAt(new Vector3(0, 0, 10));
		Engine.MouseDown(0);
		World.Until(() => World.Text("Bullets") == "0 / ∞", 2);
		// A shot with nothing to hit uses the first pooled impact effect.
		Assert.True(PullManager.ImpactPull[0].activeSelf);
		World.Until(() => World.Text("Bullets") == "30 / ∞", 3);
		Assert.Equal(10000, Shooter.AK47.Magazin);
		Engine.MouseUp(0);
		// Each weapon change waits 1.1 seconds before the next one, so the switch can finish.
		Engine.Run(1.1f);

		Shooter.NextWeaopen();
		World.Until(() => World.Shown("RPGIcon"), 3);
		Assert.False(World.Shown("AKIcon"));
		// No RPG rounds were stored and no bonus was given, so the RPG shows 0 / 0.
		Assert.Equal("0 / 0", World.Text("Bullets"));
		Engine.Run(1.1f);
		Shooter.NextWeaopen();
		World.Until(() => World.Shown("G3Icon"), 3);
		Assert.True(Shooter.Guns[2].activeSelf);
		// The 200 G3 rounds split into 150 loaded and 50 in reserve; AddAmmo(10, 2) adds 10 to the
		// reserve of weapon 2, the G3.
		Assert.Equal("150 / 50", World.Text("Bullets"));
		Shooter.AddAmmo(10, 2);
		Assert.Equal("150 / 60", World.Text("Bullets"));
		Engine.Run(1.1f);
		Shooter.PreviousWeapon();
		World.Until(() => World.Shown("RPGIcon"), 3);
		Assert.Equal("0 / 2", World.Text("Bullets"));

		// ZoomManager toggles the zoom: within 0.6 s the main camera narrows to about 30 and the
		// gun camera to about 45, and a second call brings the main camera back to about 60.
		Shooter.ZoomManager();
		Engine.Run(0.6f);
		// The lerp's last step comes a frame before its end, as in Unity.
		Assert.InRange(Shooter.ActiveCam.fieldOfView, 30f, 32.5f);
		Assert.InRange(Shooter.GunCamera.fieldOfView, 45f, 46.5f);
		Shooter.ZoomManager();
		Engine.Run(0.6f);
		Assert.InRange(Shooter.ActiveCam.fieldOfView, 58f, 60f);
	}

	[Fact]
	public void AmmoLoadsAndReloadsClampToWhatTheMagazineHolds()
	{
		World.Load(Scenes.Game, () => { PlayerPrefs.SetInt("G3Ammo", 300); PlayerPrefs.SetInt("RPGAmmo", 2); PlayerPrefs.SetInt("RPGRemainingBullet", 1); });
		// A first game adds its bonus of 300 G3 and 10 RPG to what is stored.
		Assert.Equal(new[] { 150, 450, 1, 12 }, new[] { Shooter.G3.Bullet, Shooter.G3.Magazin, Shooter.RPG.Bullet, Shooter.RPG.Magazin });
		World.Load(Scenes.Game, () => { PlayerPrefs.SetInt("G3Ammo", 40); PlayerPrefs.SetInt("FirstGameEver", 0); });
		// Without the bonus, all 40 G3 rounds go into the gun and the RPG has nothing.
		Assert.Equal(new[] { 40, 0, 0, 0 }, new[] { Shooter.G3.Bullet, Shooter.G3.Magazin, Shooter.RPG.Bullet, Shooter.RPG.Magazin });

		Shooter.G3.Bullet = 20;
		Shooter.G3.Magazin = 100;
		Shooter.RPG.Magazin = 3;
		// miniInitatigAmmo loads from the reserve: for the G3, 20 + 100 = 120 loaded, which is
		// under the 150 a load holds; for the RPG, 3 rounds give 1 loaded and 2 held.
		Shooter.miniInitatigAmmo();
		Assert.Equal(new[] { 120, 0, 1, 2 }, new[] { Shooter.G3.Bullet, Shooter.G3.Magazin, Shooter.RPG.Bullet, Shooter.RPG.Magazin });

		Shooter.currentWeapon = Shooter.G3;
		Shooter.G3.Bullet = 100;
		Shooter.G3.Magazin = 30;
		// A reload tops up from the reserve, giving 100 + 30 = 130 loaded and a reserve of 0; with
		// both at 0, the reload leaves 0.
		Shooter.GUNReload();
		Engine.Run(1.2f);
		Assert.Equal(new[] { 130, 0 }, new[] { Shooter.G3.Bullet, Shooter.G3.Magazin });
		Shooter.G3.Bullet = 0;
		Shooter.GUNReload();
		Engine.Run(1.2f);
		Assert.Equal(0, Shooter.G3.Bullet);

		// Switching away cancels a reload: it fills neither gun, and the next gun fires.
		Shooter.G3.Magazin = 100;
		Shooter.AK47.Bullet = 10;
		// The reload starts on the G3, then the switch to the AK cancels it; after 1.2 s the G3
		// still has 0 loaded and 100 held, and one AK shot takes it from 10 to 9.
		Shooter.GUNReload();
		Engine.Frame();
		Shooter.NextWeaopen();
		Engine.Run(1.2f);
		Engine.MouseDown(0);
		Engine.Frame();
		Assert.Equal(new[] { 0, 100, 9 }, new[] { Shooter.G3.Bullet, Shooter.G3.Magazin, Shooter.AK47.Bullet });
	}

	[Fact]
	public void RocketExplodesOnTheVehicleWithSplashAndTheRpgReloadsItself()
	{
		// Three stored RPG rounds without the bonus give 1 loaded and 2 held, following the same
		// split as above.
		World.Load(Scenes.Game, () => { PlayerPrefs.SetInt("RPGAmmo", 3); PlayerPrefs.SetInt("FirstGameEver", 0); });
		Shooter.NextWeaopen();
		World.Until(() => World.Shown("RPGIcon"), 3);
		// The vehicle and the rifleman are taken from their pools, stopped and placed by hand
		// instead of coming with a wave.
		GameObject vehicle = PullManager.VehiclePull[0];
		vehicle.transform.position = new Vector3(0, 0, 40);
		vehicle.GetComponent<NavMeshAgent>().speed = 0;
		VehicleControl v = vehicle.GetComponent<VehicleControl>();
		v.MaxHealth = 1800;
		v.player = Player.transform;
		vehicle.SetActive(true);
		// A rifleman beside it, of two colliders, takes the splash once and lives.
		GameObject infantry = PullManager.InfantryPull[0];
		infantry.transform.position = new Vector3(6, 0, 40);
		infantry.GetComponent<NavMeshAgent>().speed = 0;
		// The 600 HP rifleman should survive a single splash; the score still being 800 a frame
		// later shows it was hit once and lived.
		infantry.GetComponent<ZombiScript>().MaxHealth = 600;
		infantry.SetActive(true);
		Engine.Frame();
		World.Aim(v.Body);
		Engine.MouseDown(0);
		Engine.Frame();
		Engine.MouseUp(0);
		GameObject rocket = PullManager.RocketPull[0];
		Assert.True(rocket.activeSelf);
		World.Until(() => SmartWaveManager.TotalScore == 800, 2);
		Engine.Frame();
		Assert.Equal(800, SmartWaveManager.TotalScore);
		// The rocket's explosion is expected on pooled explosion 1, within 2.01 of the vehicle's
		// body.
		GameObject explosion = PullManager.ExplosionPull[1];
		Assert.True(explosion.activeSelf);
		Assert.Equal(1, explosion.GetComponent<ParticleSystem>().playCount);
		Assert.True(Vector3.Distance(explosion.transform.position, v.Body.transform.position) <= 2.01f);
		// The rocket stays active for 3.5 seconds after the kill and is gone by 4.1; by then the
		// RPG has reloaded itself, leaving 1 loaded and 1 held of the three rounds.
		Engine.Run(3.5f);
		Assert.True(rocket.activeSelf);
		Assert.Equal(1, Shooter.RPG.Bullet);
		Assert.Equal(1, Shooter.RPG.Magazin);
		Engine.Run(0.6f);
		Assert.False(rocket.activeSelf);
	}

	[Fact]
	public void GrenadeExplodesAfterItsTimeAndDamagesWhatIsInRange()
	{
		World.Load(Scenes.Game);
		// The grenade is built by hand from a particle child, an AudioSource and the grenade
		// script.
		GameObject go = new GameObject("Grenade");
		go.transform.position = new Vector3(1, 0, 0);
		ParticleSystem particles = new GameObject("Particles").AddComponent<ParticleSystem>();
		particles.transform.parent = go.transform;
		AudioSource sound = go.AddComponent<AudioSource>();
		grenade g = go.AddComponent<grenade>();
		g.explosionTime = 2;
		g.damage = 3;
		g.radius = 3;
		g.GrenadeThrown();
		// With an explosion time of 2, nothing plays at 1.9 s; by 2.1 s the particles and the
		// sound have each played once and the player has taken the full damage of 3.
		Engine.Run(1.9f);
		Assert.Equal(0, particles.playCount);
		Engine.Run(0.2f);
		Assert.Equal(1, particles.playCount);
		Assert.Equal(1, sound.playCount);
		Assert.Equal(3f, Player.TakenDamage);
	}

	[Fact]
	public void ScriptedSpawnersSendAndMakeTheirEnemies()
	{
		World.Load(Scenes.Game);
		GameObject pointObject = new GameObject("ScriptedPoint");
		smartInfantrySpawnPoint point = pointObject.AddComponent<smartInfantrySpawnPoint>();
		point.timeStep = 0.5f;
		point.InfantryDestination = Waves._InfantryDestination;
		point.Player = Player.transform;
		// Accuracy 0.75 is expected to give a ChanceToMiss of 0.25, and the slice [10,12) lets
		// this point use pool entries 10 and 11.
		point.Infatry = new smartInfantrySpawnPoint.EnemyProps { Speed = 5, Hp = 77, Accuricy = 0.75f, PullLowerIndext = 10, PullUpperIndext = 12 };
		SpawnMainControler main = new GameObject("Main").AddComponent<SpawnMainControler>();
		main.StartTime = 1;
		main.spawnPoint = new[] { pointObject };
		main.SpawnPointOrder = new[] { 0 };
		main.timeStep = new[] { 1f, 5f };
		main.NumberOfZombie = new[] { 2 };
		main.enemyType = new[] { 0 };
		// The first enemy is expected between 1.9 and 2.1 s, matching StartTime 1 plus the first
		// timeStep of 1; the point's own timeStep of 0.5 brings entry 11 half a second later.
		Engine.Run(1.9f);
		Assert.False(PullManager.InfantryPull[10].activeSelf);
		Engine.Run(0.2f);
		ZombiScript first = PullManager.InfantryPull[10].GetComponent<ZombiScript>();
		Assert.True(first.gameObject.activeSelf);
		Assert.Equal(77f, first.MaxHealth);
		Assert.Equal(0.25f, first.ChanceToMiss, 3);
		Assert.Equal(5f, first.GetComponent<NavMeshAgent>().speed);
		Assert.False(PullManager.InfantryPull[11].activeSelf);
		Engine.Run(0.5f);
		Assert.True(PullManager.InfantryPull[11].activeSelf);

		// Unlike the pooled spawners, spawnPointControl adds a new rifleman with 90 HP each time,
		// sent to the given destination; one more comes after its timeStep of 1.
		spawnPointControl control = new GameObject("ControlPoint").AddComponent<spawnPointControl>();
		control.timeStep = 1;
		control.enemyTypes = World.Get<PullManager>().Infantry;
		control.destination = World.Find("InfantryDestination 4").transform;
		int before = Engine.FindAll<ZombiScript>().Count;
		control.Spawn(new Vector3(2.7f, 6, 90));
		ZombiScript made = Engine.FindAll<ZombiScript>().Last();
		Assert.Equal(before + 1, Engine.FindAll<ZombiScript>().Count);
		Assert.Equal(90f, made.MaxHealth);
		Assert.Equal(control.destination.position, made.GetComponent<NavMeshAgent>().destination);
		Engine.Run(1.1f);
		Assert.Equal(before + 2, Engine.FindAll<ZombiScript>().Count);
	}

	[Fact]
	public void ResetGameRestoresHealthAndTheShooterAnimations()
	{
		World.Load(Scenes.Game);
		Player.SendMessage("recieveDamage", 5f);
		Animator anim = Shooter.GetComponent<Animator>();
		anim.Play("G3Reload");
		anim.SetBool("isfiring", true);
		// ResetGame brings health back to 14, fills the health bar and puts the shooter's animator
		// back in AKTakeIN with isfiring turned off.
		World.Get<HUDManager>().ResetGame();
		Assert.Equal(14f, Player.PlayerHealth);
		Assert.Equal(1f, World.Find("HealthBar").GetComponent<UnityEngine.UI.Image>().fillAmount);
		Assert.Equal("AKTakeIN", anim.state);
		Assert.Equal(false, anim.parameters["isfiring"]);
	}
}
