// The host's part of the two scenes that the scripts load: the menu, and "Scene 3" (the game),
// built from the real classes with blank placeholder art, as Unity would load them from scene files.
using CafeBazarIab;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Scenes
{
	public const string Menu = "Menu";
	public const string Game = "Scene 3";

	public static void Register()
	{
		// Register must run before any Engine.LoadScene with these names, as Main does.
		Engine.RegisterScene(Menu, BuildMenu);
		Engine.RegisterScene(Game, BuildGame);
	}

	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so the coordinates are relative to the parent.
		// For example, LookAtPoint at (0, 1.6, 10) sits 1.6 up and 10 ahead of the player.
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		// Activity is set last, so an inactive object is still fully placed.
		go.SetActive(active);
		return go;
	}

	static Text Label(string name, Transform parent = null, bool active = true)
	{
		return Make(name, parent, active: active).AddComponent<Text>();
	}

	static Image Picture(string name, Transform parent = null)
	{
		return Make(name, parent).AddComponent<Image>();
	}

	static AudioClip[] Clips(int count)
	{
		AudioClip[] clips = new AudioClip[count];
		// Names run from clip0 to clip(count-1), so logged clips can be told apart.
		for (int i = 0; i < count; i++) clips[i] = new AudioClip { name = "clip" + i };
		return clips;
	}

	static AudioSource Sound(GameObject go)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		// Each source gets its own blank clip.
		source.clip = new AudioClip();
		return source;
	}

	static SphereCollider Hitbox(GameObject go, float size, string tag)
	{
		go.tag = tag;
		SphereCollider c = go.AddComponent<SphereCollider>();
		// Size acts as the sphere's radius: the ground's centre at y = -5000 with size 5000 puts
		// its top at y = 0, as BuildGame's summary says.
		c.size = size;
		return c;
	}

	static void BuildMenu()
	{
		GoogleAnalyticsV3 analytics = Make("GoogleAnalytics").AddComponent<GoogleAnalyticsV3>();
		GameObject canvas = Make("Canvas");
		Transform ui = canvas.transform;
		GameObject menuObject = Make("Menu");
		MainMenu menu = menuObject.AddComponent<MainMenu>();
		// MainMenu, StoreEventHandler, Intents and PushNotif share one object, so a "press Menu
		// METHOD" command reaches each of them.
		menuObject.AddComponent<StoreEventHandler>();
		Intents intents = menuObject.AddComponent<Intents>();
		menuObject.AddComponent<PushNotif>();

		menu.googleAnalytics = analytics;
		// Every panel starts inactive, so under PrintChanges' rule it prints nothing until first
		// shown.
		menu.gameObjectLeaderBoard = Make("LeaderBoardPanel", ui, active: false);
		menu.gameObjectHelp = Make("HelpPanel", ui, active: false);
		menu.gameObjectAboutUs = Make("AboutPanel", ui, active: false);
		menu.gameObjectLoadScreen = Make("LoadScreenPanel", ui, active: false);
		// The loading bar and text are children of the load screen and hide with it.
		menu.loadingProgress = Picture("LoadingProgress", menu.gameObjectLoadScreen.transform);
		menu.txtLoading = Label("Loading", menu.gameObjectLoadScreen.transform);
		menu.GameObjectShopPanel = Make("ShopPanel", ui, active: false);
		Transform shop = menu.GameObjectShopPanel.transform;
		menu.txtPriceAmmo1 = Label("PriceAmmo1", shop);
		menu.txtPriceAmmo2 = Label("PriceAmmo2", shop);
		menu.txtPriceAmmo3 = Label("PriceAmmo3", shop);
		// Each item is inapp, so a paid purchase is answered with ProcessPurchase and then
		// OnConsumeFinished.
		menu.Ammo1 = new ShopItem { sku = "Ammo4", type = ShopItemType.inapp };
		menu.Ammo2 = new ShopItem { sku = "Ammo5", type = ShopItemType.inapp };
		menu.Ammo3 = new ShopItem { sku = "Ammo3", type = ShopItemType.inapp };
		menu.GameObjectPanelLoading = Make("PurchaseLoadingPanel", ui, active: false);
		menu.debug = Label("Debug", ui);
		menu.txtG3Ammo = Label("G3Ammo", ui);
		menu.txtRPGAmmo = Label("RPGAmmo", ui);
		menu.txtScore = Label("HighScore", ui);
		menu.txtLastWave = Label("LastWave", ui);
		menu.txtLastWaveNumber = Label("LastWaveNumber", ui);
		menu.GiveScoreDialog = Make("GiveScorePanel", ui, active: false);
		menu.txtGiveScore = Label("GiveScore", menu.GiveScoreDialog.transform);

		// Intents gets the menu's own dialog and ammo labels rather than copies, so both scripts
		// write to the same texts.
		intents.GiveScorePanle = menu.GiveScoreDialog;
		intents.txtG3Ammo = menu.txtG3Ammo;
		intents.txtRPGAmmo = menu.txtRPGAmmo;
	}

	/// <summary>
	/// The player stands at the origin looking along +z; the enemies come from spawn points about
	/// 90 units ahead. Ground is one large sphere whose top is the plane y = 0.
	/// </summary>
	static void BuildGame()
	{
		Hitbox(Make("Ground", null, 0, -5000, 0), 5000, "Ground");
		GameObject analyticsObject = Make("Analytics");
		AnalyticsManager analytics = analyticsObject.AddComponent<AnalyticsManager>();
		// The analytics sender sits on the same object as the manager that uses it.
		analytics.googleAnalytics = analyticsObject.AddComponent<GoogleAnalyticsV3>();

		SFXManager sfx = BuildSounds();
		HUDManager hud = Make("HUD").AddComponent<HUDManager>();
		// The HUD is created before the player because the player takes its object; BuildHud then
		// links the player back once it exists.
		Player player = BuildPlayer(sfx, hud);
		PlayerShooting shooter = BuildShooter(player, hud, analytics);
		BuildHud(hud, player);
		GameObject scoreObject = Make("ScoreHUD");
		ScoreHUD score = scoreObject.AddComponent<ScoreHUD>();
		// Both popup labels start hidden; ScoreHUD shows and hides them.
		score.txtPlusScore = Label("PlusScore", scoreObject.transform, false);
		score.txtCongrate = Label("Congrate", scoreObject.transform, false);

		GameObject waveObject = Make("WaveManager");
		SmartWaveManager waves = waveObject.AddComponent<SmartWaveManager>();
		waves._Player = player.gameObject;
		waves.HUDObjectmanager = hud.gameObject;
		waves._playershooter = shooter;
		waves._analyticManager = analytics;
		waves._hudManager = hud;
		waves._sfx = sfx;
		waves._VehicleDestination = new Transform[10];
		waves._InfantryDestination = new Transform[10];
		for (int i = 0; i < 10; i++)
		{
			// Vehicle stops lie in a line at z 60 with x = -45 + 10i, so i = 0 gives -45 and i = 9
			// gives 45. Infantry stops use x = -27 + 6i and z = 35 + 3(i % 3), so i = 4 gives (-3,
			// 0, 38).
			waves._VehicleDestination[i] = Make("VehicleDestination " + i, null, -45 + 10 * i, 0, 60).transform;
			waves._InfantryDestination[i] = Make("InfantryDestination " + i, null, -27 + 6 * i, 0, 35 + 3 * (i % 3)).transform;
		}
		SetRates(waves);

		BuildPools(waves, hud, player.transform);
		waves.PeopleVehicle = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Spawn points lie at x -40, 0 and 40, 90 units ahead of the player.
			GameObject point = Make("SpawnPoint " + i, null, -40 + 40 * i, 0, 90);
			waves.SpawnPoints[i] = point;
			smartSpawnPoint spawn = point.AddComponent<smartSpawnPoint>();
			spawn.timeStep = 1f;
			spawn.InfantryDestination = waves._InfantryDestination;
			spawn.VehicleDestination = waves._VehicleDestination;
			spawn.Player = player.transform;
			// Each spawn point gets its own carrier, stored at the same index in both the spawn
			// point and waves.PeopleVehicle.
			spawn.infantryVehicle = waves.PeopleVehicle[i] = BuildCarrier(i, waves, hud, player.transform);
		}
	}

	static SFXManager BuildSounds()
	{
		GameObject go = Make("SFX");
		SFXManager sfx = go.AddComponent<SFXManager>();
		sfx.OuchSFX = Sound(go);
		sfx.DeathMusic = Sound(go);
		sfx.BisimConversationSource = Sound(go);
		// These loops fill arrays that SFXManager's initialisers sized 3, 2 and 2, so the counts
		// must match. Awake copies only the array references into the statics, so sources filled
		// here still show through them.
		for (int i = 0; i < 3; i++) sfx.InfantryMissSources[i] = Sound(go);
		for (int i = 0; i < 2; i++)
		{
			sfx.TankBulletSources[i] = Sound(go);
			sfx.VehicleMissSources[i] = Sound(go);
		}
		return sfx;
	}

	static Player BuildPlayer(SFXManager sfx, HUDManager hud)
	{
		GameObject go = Make("Player");
		Player player = go.AddComponent<Player>();
		go.AddComponent<Animator>().state = "idle";
		Hitbox(go, 0.5f, "Player");
		Transform t = go.transform;
		// The look-at point is at eye height, 10 units ahead.
		player.lookatpoint = Make("LookAtPoint", t, 0, 1.6f, 10).transform;
		player.sunPosition = Make("Sun", null, 0, 100, 60).transform;
		// One Animator serves as both the live and the dead animation.
		player.PlayerMainAnime = player.DeadAnim = Make("Body", t).AddComponent<Animator>();
		player.HUDmanager = hud.gameObject;
		player.tuchControl = Make("TouchControl", t);
		player.tuchControl.AddComponent<tuchControler>();
		player.CameraWithVFx = Make("CameraWithVFx", t);
		player.CameraWithVFx.AddComponent<Animator>();
		player.bloodycam = Make("BloodyCam", t).AddComponent<Animator>();
		player.GyroCam = Make("GyroCam", t);
		player.GyroCam.AddComponent<MinimalSensorCamera>();
		player.GyroCam.AddComponent<lookupMouse>();
		player._sfx = sfx;
		player.intencityofVFX = 5;
		return player;
	}

	/// <summary>
	/// The shooter's animator controller: each gun's TakeOut, TakeIN, Reload and Fire end in its Idle.
	/// </summary>
	static PlayerShooting BuildShooter(Player player, HUDManager hud, AnalyticsManager analytics)
	{
		// The camera sits at eye height on the player. Program's aim command finds it by the name
		// MainCamera.
		GameObject cam = Make("MainCamera", player.transform, 0, 1.6f, 0);
		GameObject go = Make("Shooter", cam.transform);
		PlayerShooting shooter = go.AddComponent<PlayerShooting>();
		Animator anim = go.AddComponent<Animator>();
		anim.state = "AKIdle";
		foreach (string gun in new[] { "AK", "RPG", "G3" })
		{
			// This gives twelve transitions, for example AKFire to AKIdle and G3Reload to G3Idle.
			foreach (string state in new[] { "TakeOut", "TakeIN", "Reload", "Fire" }) anim.transitions[gun + state] = gun + "Idle";
		}
		Sound(go);
		shooter.ShootWhitMouse = true;
		shooter.slightPosition = new Vector2(0.5f, 0.5f);
		shooter.ActiveCam = cam.AddComponent<Camera>();
		shooter.GunCamera = Make("GunCamera", cam.transform).AddComponent<Camera>();
		shooter.rocket = Make("HeldRocket", cam.transform, 0, -0.5f, 0.5f, false);
		// The gun order AK, RPG, G3 matches HUD's GunIcons and AnalyticsManager's gun names, and
		// only AK starts active.
		shooter.Guns = new[] { Make("AKGun", go.transform), Make("RPGGun", go.transform, active: false), Make("G3Gun", go.transform, active: false) };
		// There are muzzle flashes for AK and G3 only.
		shooter.FiringMuzzle = new[] { Make("AKMuzzle", go.transform, active: false), Make("G3Muzzle", go.transform, active: false) };
		shooter.CameraShakeObj = Make("CameraShake", go.transform, 0, 0, 2.778f);
		shooter.audios = Clips(6);
		shooter.text = Label("ShooterText", go.transform);
		shooter.gunSights = new Image[4];
		for (int i = 0; i < 4; i++) shooter.gunSights[i] = Picture("Sight " + i, go.transform);
		shooter._analyticManager = analytics;
		shooter.hudManager = hud;
		return shooter;
	}

	static void BuildHud(HUDManager hud, Player player)
	{
		Transform t = hud.transform;
		hud.player = player;
		hud.txtBullet = Label("Bullets", t);
		hud.txtScore = Label("Score", t);
		hud.txtWave = Label("Wave", t);
		hud.txtSkipConverse = Label("SkipConverse", t);
		// The name HealthBar is the one PrintChanges looks for when printing the fill amount.
		hud.HealthBar = Picture("HealthBar", t);
		// Icons follow the same order as the shooter's Guns, with only AK shown at first.
		hud.GunIcons = new[] { Make("AKIcon", t), Make("RPGIcon", t, active: false), Make("G3Icon", t, active: false) };
		hud.NextWavePanel = Make("NextWavePanel", t, active: false);
		hud.txtNextWave = Label("NextWave", hud.NextWavePanel.transform);
		hud.GameOverPanel = Make("GameOverPanel", t, active: false);
	}

	/// <summary>
	/// Each array is {count, speed, HP, accuracy}; a limit of 0 would force that value to 0.
	/// </summary>
	static void SetRates(SmartWaveManager waves)
	{
		waves.EasyInfantryStateRate = new[] { 1f, 0.2f, 10f, 0.02f };
		waves.NormalInfantryStateRate = new[] { 1f, 0.2f, 10f, 0.02f };
		waves.NormalVehicleStateRate = new[] { 0.5f, 0f, 100f, 0.02f };
		waves.NormalTankStateRate = new[] { 0.34f, 0f, 200f, 0.02f };
		waves.HardInfantryStateRate = new[] { 1f, 0.3f, 15f, 0.03f };
		waves.HardVehicleStateRate = new[] { 1f, 0.2f, 150f, 0.03f };
		waves.HardTankStateRate = new[] { 0.5f, 0.2f, 300f, 0.03f };
		// Limits use the same order as the rates. The caps on count, 15 infantry, 6 vehicles and 3
		// tanks, equal PullManager's default pool sizes.
		waves.InfantryLimits = new[] { 15f, 10f, 300f, 0.9f };
		waves.VehicleLimits = new[] { 6f, 12f, 3000f, 0.9f };
		waves.TankLimits = new[] { 3f, 12f, 5000f, 0.9f };
	}

	static void BuildPools(SmartWaveManager waves, HUDManager hud, Transform player)
	{
		// Fill places every pooled copy at this object's position.
		PullManager pools = Make("PullManager", null, 124.9f, -96.8f, 56f).AddComponent<PullManager>();
		pools.Infantry = BuildInfantry(waves, hud, player);
		pools.Vehicle = BuildVehicle("Vehicle", false, waves, hud);
		pools.Tank = BuildVehicle("Tank", true, waves, hud);
		pools.Rocket = BuildRocket();
		pools.Explosion = Effect("Explosion");
		pools.Blood = Effect("Blood");
		pools.MetalImpact = Effect("MetalImpact");
		pools.Impact = Effect("Impact");
	}

	static GameObject Effect(string name)
	{
		GameObject go = Make(name);
		go.AddComponent<ParticleSystem>();
		// The pool copies whatever Engine.Prefab returns for the built object.
		return Engine.Prefab(go);
	}

	static GameObject BuildInfantry(SmartWaveManager waves, HUDManager hud, Transform player)
	{
		GameObject go = Make("Infantry");
		// The root carries the tag, so PrintChanges lists each pooled soldier.
		go.tag = "Enemy";
		ZombiScript z = go.AddComponent<ZombiScript>();
		go.AddComponent<Animator>();
		go.AddComponent<AudioSource>();
		go.AddComponent<NavMeshAgent>().stoppingDistance = 0.5f;
		Hitbox(Make("Body", go.transform, 0, 1, 0), 0.5f, "Enemy").gameObject.AddComponent<HitReceiver>();
		// The head is flagged, so HitReceiver sends y = 1 in the damage vector to the root's
		// recieveDamage; the body sends 0.
		Hitbox(Make("Head", go.transform, 0, 1.75f, 0), 0.25f, "Enemy").gameObject.AddComponent<HitReceiver>().isHead = true;
		z.FiringMuzel = new[] { Make("Muzzle", go.transform, 0, 1.4f, 0.5f).AddComponent<ParticleSystem>() };
		z.Damage = 1;
		z.Score = 100;
		z.m16sfx = Clips(2);
		z.shootTimestep = 1.5f;
		z.destroytTimeAfterDeath = 6;
		z.player = player;
		z._hudManager = hud;
		z._smartWaveManager = waves;
		return Engine.Prefab(go);
	}

	static GameObject BuildVehicle(string name, bool tank, SmartWaveManager waves, HUDManager hud)
	{
		GameObject go = Make(name);
		go.tag = "Vehicle";
		VehicleControl v = go.AddComponent<VehicleControl>();
		go.AddComponent<NavMeshAgent>().stoppingDistance = 1;
		v.Tank = tank;
		// A tank scores 1500 and deals 3 damage, a vehicle 800 and 1; both get 1400 maximum
		// health.
		v.Score = tank ? 1500 : 800;
		v.Damage = tank ? 3 : 1;
		v.MaxHealth = 1400;
		v.SFX = Clips(4);
		v.shootTimestep = 2;
		v.TargetingSpeed = 4;
		v.Body = Make("Body", go.transform, 0, 1.5f, 0);
		Hitbox(v.Body, 2f, "Vehicle");
		v.Body.AddComponent<HitReceiver>();
		v.FiringPart = Make("Turret", go.transform, 0, 3, 0);
		// The body and the turret both get a MeshFilter and MeshRenderer, matching the healthy and
		// wrecked meshes given below.
		foreach (GameObject part in new[] { v.Body, v.FiringPart })
		{
			part.AddComponent<MeshFilter>();
			part.AddComponent<MeshRenderer>();
		}
		v.bodyMesh = new Mesh { name = "body" };
		v.firingPartMesh = new Mesh { name = "turret" };
		v.DestbodyMesh = new Mesh { name = "wreck" };
		v.DestfiringPartMesh = new Mesh { name = "wrecked turret" };
		v.HealthyMat = new Material { name = "healthy" };
		v.DestroyMat = new Material { name = "burnt" };
		v.ExplodeAnimationSprite = Make("Explode", go.transform, active: false);
		v.Muzel = Make("Muzzle", v.FiringPart.transform, 0, 0, 2).AddComponent<ParticleSystem>();
		v._hudManager = hud;
		v._smartWaveManager = waves;
		return Engine.Prefab(go);
	}

	static GameObject BuildRocket()
	{
		GameObject go = Make("Rocket");
		Rocket r = go.AddComponent<Rocket>();
		go.AddComponent<AudioSource>();
		go.AddComponent<MeshRenderer>();
		SphereCollider trigger = go.AddComponent<SphereCollider>();
		// A small trigger sphere of size 0.2.
		trigger.isTrigger = true;
		trigger.size = 0.2f;
		r.speed = 60;
		r.lifetime = 4;
		r.ExplosionSFX = new AudioClip { length = 3 };
		r.TrailEffects = Make("Trail", go.transform).transform;
		r.particleEffects = Make("Smoke", go.transform);
		return Engine.Prefab(go);
	}

	static GameObject BuildCarrier(int index, SmartWaveManager waves, HUDManager hud, Transform player)
	{
		// Carriers are made inactive and placed directly, not pooled; there is one per spawn
		// point.
		GameObject go = Make("Carrier " + index, null, 0, 0, 0, false);
		go.tag = "Vehicle";
		VehiclePeopleControl c = go.AddComponent<VehiclePeopleControl>();
		go.AddComponent<NavMeshAgent>().speed = 10;
		go.AddComponent<NavMeshObstacle>();
		go.AddComponent<Animator>();
		c.SFX = Clips(3);
		c.MaxHealth = 1800;
		c.player = player;
		c._hudManager = hud;
		c._smartWaveManager = waves;
		c.SpawnPoint = Make("Door", go.transform, 2, 0, 0).transform;
		// Index 0 to 2 gives x of -30, 0 and 30. For index 2, the stop is (30, 0, 50) and the
		// covers are (26, 0, 42) and (34, 0, 42).
		float x = -30 + 30 * index;
		c.Destination = Make("CarrierStop " + index, null, x, 0, 50).transform;
		c.CoverPlace = new[] { Make("Cover " + index + "a", null, x - 4, 0, 42).transform, Make("Cover " + index + "b", null, x + 4, 0, 42).transform };
		c.Body = Make("Body", go.transform, 0, 1.5f, 0);
		Hitbox(c.Body, 2f, "Vehicle");
		c.Body.AddComponent<HitReceiver>();
		c.Body.AddComponent<MeshFilter>();
		c.Body.AddComponent<MeshRenderer>();
		c.bodyMesh = new Mesh { name = "carrier" };
		c.DestbodyMesh = new Mesh { name = "carrier wreck" };
		c.HealthyMat = new Material { name = "healthy" };
		c.DestroyMat = new Material { name = "burnt" };
		c.ExplodeAnimationSprite = Make("Explode", go.transform, active: false);
		return go;
	}
}
