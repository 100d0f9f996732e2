// The menu scene: its texts, loading, panels, shop and rating gift, and the rules they rest on.
using System.Linq;
using CafeBazarIab;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Sends the named handler to the Menu object, then runs one frame so anything the handler
	/// changes is in place before the test checks it.
	/// </summary>
	static void Press(string method) { World.Find("Menu").SendMessage(method); Engine.Frame(); }

	/// <summary>
	/// The first GoogleAnalyticsV3 in the scene; tests read its Hits list to check screen and event
	/// reports.
	/// </summary>
	static GoogleAnalyticsV3 Analytics { get { return World.Get<GoogleAnalyticsV3>(); } }

	[Fact]
	public void OpeningTheMenuShowsStoredValuesAndCountsTheLaunch()
	{
		// The callback runs after PlayerPrefs is emptied and before the scene loads, so the menu
		// starts from exactly these saved values.
		World.Load(Scenes.Menu, () =>
		{
			PlayerPrefs.SetInt("G3Ammo", 40);
			PlayerPrefs.SetInt("G3RemainingBullet", 5);
			PlayerPrefs.SetInt("RPGAmmo", 2);
			PlayerPrefs.SetInt("RPGRemainingBullet", 1);
			PlayerPrefs.SetInt("WaveNumber", 6);
			PlayerPrefs.SetInt("HighScore", 900);
			PlayerPrefs.SetInt("disableAdad", 1);
		});
		Assert.Equal(1, PlayerPrefs.GetInt("NumberofLunch"));
		// The shown count adds stored ammo to the bullets left in the clip: 40 + 5 gives 45; for
		// the RPG, 2 + 1 gives 3.
		Assert.Equal("45", World.Text("G3Ammo"));
		Assert.Equal("3", World.Text("RPGAmmo"));
		Assert.Equal("6", World.Text("LastWaveNumber"));
		Assert.Equal("900", World.Text("HighScore"));
		Assert.Equal("آخرین موج ", World.Text("LastWave"));
		Assert.Equal("3000تومان", World.Text("PriceAmmo1"));
		// With disableAdad at 1, opening the menu logs the call that turns the ad plugin off.
		Assert.True(World.Logged("ir.adad.AdadUnityPlugin.setDisabled(true)"));
		Assert.True(World.Logged("UNITY: setup success"));
		Assert.False(World.Shown("GiveScorePanel"));

		// Reloading without World.Load keeps PlayerPrefs, so this is launch 2, and the rating
		// panel appears.
		Engine.LoadScene(Scenes.Menu);
		Engine.Frame();
		Assert.Equal(2, PlayerPrefs.GetInt("NumberofLunch"));
		Assert.True(World.Shown("GiveScorePanel"));
	}

	[Fact]
	public void RatingDialogShowsOnLaunchTwoAndEveryFourthUntilRated()
	{
		World.Load(Scenes.Menu);
		string shown = "";
		// World.Load was launch 1, so the loop covers launches 2 through 8; only 2, 4 and 8 show
		// the panel.
		for (int launch = 2; launch <= 8; launch++)
		{
			Engine.LoadScene(Scenes.Menu);
			Engine.Frame();
			shown += World.Shown("GiveScorePanel") ? launch + " " : "";
		}
		Assert.Equal("2 4 8 ", shown);

		// The load raises the count to 12, a multiple of four, but GaveScore at 1 keeps the panel
		// hidden.
		PlayerPrefs.SetInt("NumberofLunch", 11);
		PlayerPrefs.SetInt("GaveScore", 1);
		Engine.LoadScene(Scenes.Menu);
		Engine.Frame();
		Assert.False(World.Shown("GiveScorePanel"));
	}

	/// <summary>
	/// Shared check for both start buttons: the loading panel shows, frames run for up to 15
	/// seconds until the game scene is active, and by then the progress bar is full.
	/// </summary>
	static void LoadsTheGame(string button, bool continueMission)
	{
		UnityEngine.UI.Image bar = World.Find("LoadingProgress").GetComponent<UnityEngine.UI.Image>();
		Press(button);
		Assert.True(World.Shown("LoadScreenPanel"));
		World.Until(() => Engine.sceneName == Scenes.Game, 15);
		Assert.Equal(1f, bar.fillAmount);
		// The button sets this flag: false for a new game, true for continue.
		Assert.Equal(continueMission, SmartWaveManager.countinueMission);
		// One more frame so the game scene's objects have run before the caller reads their texts.
		Engine.Frame();
	}

	[Fact]
	public void StartingANewGameLoadsSceneThreeAtWaveOne()
	{
		// A saved wave of 5 is ignored: a new game still starts at wave 1.
		World.Load(Scenes.Menu, () => PlayerPrefs.SetInt("WaveNumber", 5));
		LoadsTheGame("OnBtnStartGame_Click", false);
		Assert.Equal(1, SmartWaveManager.wavenumber);
		Assert.Equal("1", World.Text("Wave"));
		Assert.Equal("30 / ∞", World.Text("Bullets"));
	}

	[Fact]
	public void ContinueRestoresTheSavedStageWaveAndHighScore()
	{
		World.Load(Scenes.Menu, () =>
		{
			PlayerPrefs.SetInt("WaveNumber", 5);
			PlayerPrefs.SetInt("StateNumber", 4);
			PlayerPrefs.SetInt("HighScore", 1234);
			// The value saved under Slut210 becomes the Normal state's first infantry count (see
			// the check below).
			PlayerPrefs.SetFloat("Slut210", 6f);
		});
		LoadsTheGame("OnBtnCountinueGame_Click", true);
		SmartWaveManager waves = World.Get<SmartWaveManager>();
		Assert.Equal(5, SmartWaveManager.wavenumber);
		Assert.Equal(1234, SmartWaveManager.TotalScore);
		Assert.Equal("5", World.Text("Wave"));
		// The saved Normal count 6, raised by its rate since no damage was taken yet.
		Assert.Equal(7f, waves.NormalState.InfantryProperty[0]);
	}

	[Fact]
	public void PanelsOpenAndCloseAndEscapeQuitsWhenNoneIsOpen()
	{
		World.Load(Scenes.Menu);
		Press("OnBtnHelp_Click");
		Assert.True(World.Shown("HelpPanel"));
		Press("onBtnBack");
		Assert.False(World.Shown("HelpPanel"));

		// Clearing the log makes the Logged checks below see only lines from this point on.
		Engine.Logs.Clear();
		Press("OnBtnAbout_Click");
		Assert.True(World.Shown("AboutPanel"));
		Assert.True(World.Logged("setDisabled(true)"));
		// The shop opens on top of the About panel; one Escape then closes both.
		Press("OnBtnOpenShop");
		Engine.PressKey(KeyCode.Escape);
		Engine.Frame();
		Assert.False(World.Shown("AboutPanel"));
		Assert.False(World.Shown("ShopPanel"));
		Assert.True(World.Logged("setDisabled(fasle)"));

		// With disableAdad at 1, closing a panel no longer logs the call that turns ads back on.
		PlayerPrefs.SetInt("disableAdad", 1);
		Engine.Logs.Clear();
		Press("OnBtnLeaderBoard_Click");
		Assert.True(World.Shown("LeaderBoardPanel"));
		Engine.PressKey(KeyCode.Escape);
		Engine.Frame();
		Assert.False(World.Shown("LeaderBoardPanel"));
		Assert.False(World.Logged("setDisabled(fasle)"));
		Assert.False(Engine.quit);

		// With no panel open, Escape quits.
		Engine.PressKey(KeyCode.Escape);
		Engine.Frame();
		Assert.True(Engine.quit);
	}

	[Fact]
	public void ExitQuitsAndLoginAndRatingButtonsDoTheirPart()
	{
		// The stored 1 becomes launch 2 on load, so the rating panel is shown.
		World.Load(Scenes.Menu, () => PlayerPrefs.SetInt("NumberofLunch", 1));
		Assert.True(World.Shown("GiveScorePanel"));
		Press("onGiveScoreClick");
		Assert.False(World.Shown("GiveScorePanel"));
		PlayerPrefs.SetInt("registerScore", 3);
		Press("OnBtnLogin_Click");
		// The default of 9 shows that the key now holds 0, not that it is absent.
		Assert.Equal(0, PlayerPrefs.GetInt("registerScore", 9));
		Press("OnBtnExit_Click");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void ShopAnswersUnpaidAndAPaidPackAddsItsAmmo()
	{
		World.Load(Scenes.Menu, () => PlayerPrefs.SetInt("G3Ammo", 10));
		Press("OnBtnOpenShop");
		Assert.True(World.Shown("ShopPanel"));
		Assert.Contains("screen: Shop Window", Analytics.Hits);

		// No payment is queued, so the purchase fails: an error toast, no ammo added, and ads stay
		// on.
		Press("OnBtnAmmo1");
		Assert.False(World.Shown("PurchaseLoadingPanel"));
		Assert.True(World.Logged("Toast: خطایی در روند پرداخت رخ داد."));
		Assert.Equal(10, PlayerPrefs.GetInt("G3Ammo"));
		Assert.Equal(0, PlayerPrefs.GetInt("disableAdad"));

		// Makes the next purchase succeed.
		StoreHandler.Instance.PayNextPurchase();
		Press("OnBtnBuyAmmo2");
		Assert.False(World.Shown("PurchaseLoadingPanel"));
		Assert.Equal(10 + StoreHandler.G3Ammo2Count, PlayerPrefs.GetInt("G3Ammo"));
		Assert.Equal(StoreHandler.RPGAmmo2Count, PlayerPrefs.GetInt("RPGAmmo"));
		Assert.Equal((10 + StoreHandler.G3Ammo2Count).ToString(), World.Text("G3Ammo"));
		Assert.Equal(1, PlayerPrefs.GetInt("disableAdad"));
		Assert.True(World.Logged("Toast: خرید با موفقیت انجام شد."));
		// For each event hit, keeps the second and third " / " fields; a first purchase reports
		// three events: first shop, its time bucket and the wave.
		Assert.Equal(new[] { "FirstShop / G3", "G3 FirstShop / 0-5 min", "Wave Shop / Wave 0" },
			Analytics.Hits.Where(h => h.StartsWith("event:")).Select(h => string.Join(" / ", h.Split(" / ").Skip(1).Take(2))).ToArray());

		// A second paid purchase is not a first shop, so only two hits follow, the first an item
		// event.
		Analytics.Hits.Clear();
		StoreHandler.Instance.PayNextPurchase();
		Press("OnBtnBuyAmmo3");
		Assert.Equal(2, Analytics.Hits.Count);
		Assert.Contains("Item Shop / Armor", Analytics.Hits[0]);

		// A cancelled purchase also closes the loading panel.
		StoreHandler.Instance.CancelNextPurchase();
		Press("OnBtnAmmo1");
		Assert.False(World.Shown("PurchaseLoadingPanel"));
		Press("OnBtnCloseShopPanel");
		Assert.False(World.Shown("ShopPanel"));
	}

	[Fact]
	public void FirstShopLabelsTheTimeOnLevelInBuckets()
	{
		World.Load(Scenes.Menu);
		string labels = "";
		// Values on both sides of each bucket edge: 5.9 is still 0-5 and 6 is 5-10, so each upper
		// bound is inclusive.
		foreach (float minutes in new[] { 5f, 5.9f, 6f, 10f, 11f, 20f, 21f, 30f, 31f, 50f, 51f })
		{
			// Resetting this key makes each purchase count as a first shop again.
			PlayerPrefs.SetInt("First Shop", 0);
			PlayerPrefs.SetFloat("TotalTimeOnLevel", minutes);
			Analytics.Hits.Clear();
			StoreHandler.Instance.PayNextPurchase();
			Press("OnBtnAmmo1");
			// The second hit is the time-bucket event, and its third field is the label.
			labels += Analytics.Hits[1].Split(" / ")[2] + "|";
		}
		Assert.Equal("0-5 min|0-5 min|5-10 min|5-10 min|10-20 min|10-20 min|20-30 min|20-30 min|30-50 min|30-50 min|more than 50 min|", labels);
	}

	[Fact]
	public void RatingTheGameGivesTheGiftOnThePauseThatFollows()
	{
		World.Load(Scenes.Menu, () =>
		{
			PlayerPrefs.SetInt("NumberofLunch", 1);
			PlayerPrefs.SetInt("G3Ammo", 5);
			PlayerPrefs.SetInt("RPGRemainingBullet", 1);
		});
		// ScoreIntent opens the rating page through the logged Android call; the gift is given on
		// the pause that follows.
		Press("ScoreIntent");
		Assert.True(World.Logged("com.syderia.graps2.MainActivity.Call(com.unity3d.player.UnityPlayer.currentActivity)"));
		Engine.Pause(true);
		// 5 + 100 for the G3, 0 + 10 for the RPG; the shown RPG count adds the 1 bullet left: 11.
		Assert.Equal(105, PlayerPrefs.GetInt("G3Ammo"));
		Assert.Equal(10, PlayerPrefs.GetInt("RPGAmmo"));
		Assert.Equal(1, PlayerPrefs.GetInt("GaveScore"));
		Assert.Equal("105", World.Text("G3Ammo"));
		Assert.Equal("11", World.Text("RPGAmmo"));
		Assert.False(World.Shown("GiveScorePanel"));
	}

	[Fact]
	public void GiftComesOnlyAfterTheRatingPageAndOncePerInstall()
	{
		World.Load(Scenes.Menu);
		// Pausing before the rating page was opened gives nothing.
		Engine.Pause(true);
		Engine.Pause(false);
		Assert.Equal(0, PlayerPrefs.GetInt("G3Ammo"));

		Press("ScoreIntent");
		Engine.Pause(true);
		Engine.Pause(false);
		Engine.LoadScene(Scenes.Menu);
		Engine.Frame();
		// A second rating after a reload adds nothing: the total stays at one gift of 100 and 10.
		Press("ScoreIntent");
		Engine.Pause(true);
		Assert.Equal(100, PlayerPrefs.GetInt("G3Ammo"));
		Assert.Equal(10, PlayerPrefs.GetInt("RPGAmmo"));
	}

	[Fact]
	public void PushNotificationIsPrinted()
	{
		World.Load(Scenes.Menu);
		OneSignal.Deliver("New wave pack!");
		// The notification text is the last line logged.
		Assert.Equal("New wave pack!", Engine.Logs[Engine.Logs.Count - 1]);
	}
}
