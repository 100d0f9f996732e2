/*
 * Runs the main menu: it counts launches to decide when to show the rating dialog, fills the
 * price, ammo, wave and score labels from PlayerPrefs, sets the ad plugin's disabled state from
 * the "disableAdad" flag, and starts the store. Panel buttons set isAnythingEnabled, which Update
 * reads to decide whether Escape quits the app or closes every panel. Start and Continue both run
 * two coroutines together: one begins loading "Scene 3" with activation held back, and the other
 * animates the loading bar and then releases activation. A buy button calls storeHandler.Purchase
 * and shows the loading panel. The purchase callbacks log analytics and set "disableAdad", and the
 * consume callback adds ammo to PlayerPrefs and refreshes the labels.
 */
using UnityEngine;
using System.Collections;
using AdvancedInspector;
using UnityEngine.UI;
using Parse;
using CafeBazarIab;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Used only for the shop screen view in OnBtnOpenShop and for the purchase events in
    /// PurchaseSucceededEvent.
    /// </summary>
    public GoogleAnalyticsV3 googleAnalytics;

    public GameObject gameObjectLeaderBoard, gameObjectHelp, gameObjectAboutUs,
    gameObjectLoadScreen;
    public Image loadingProgress;

    /// <summary>
    /// Taken from this same GameObject in Start and passed to StartStore.
    /// </summary>
    StoreEventHandler eventHandler;
    /// <summary>
    /// Set to true when help, about, leaderboard or shop opens. The Escape branch in Update clears
    /// it, and onBtnBack sets it to whether the shop is still open.
    /// </summary>
    bool isAnythingEnabled;

    public Text txtPriceAmmo1, txtPriceAmmo2, txtPriceAmmo3;
    public GameObject GameObjectShopPanel;
    StoreHandler storeHandler;
    /// <summary>
    /// Each buy button passes one of these items to storeHandler.Purchase.
    /// </summary>
    public ShopItem Ammo1, Ammo2, Ammo3;

    /// <summary>
    /// Assigned by _loadGameScene_ after its 0.3 s wait. LoadProgressCounter waits the same 0.3 s
    /// before it first reads progress, so it depends on this assignment having happened by then.
    /// </summary>
    AsyncOperation LoadAsync;

    public Text debug;
    /// <summary>
    /// Loading bar fill amount, from 0 to 1. Both start buttons reset it to 0 before the coroutines
    /// begin.
    /// </summary>
    private float prog = 0;

    public Text txtG3Ammo, txtRPGAmmo;

    string getPurchasesCount = string.Empty;

    public Text txtScore, txtLastWave, txtLastWaveNumber;

    public GameObject GiveScoreDialog;

    // Use this for initialization
    void Start()
    {
        // The counter goes up on every menu Start. With GaveScore not equal to 1, the dialog shows
        // when the count becomes 2 and again at 4, 8, 12 and so on; a count of 3 or 5 shows
        // nothing. This code never writes GaveScore.
        int numberOfLunch = PlayerPrefs.GetInt("NumberofLunch", 0);
        PlayerPrefs.SetInt("NumberofLunch", numberOfLunch + 1);
        if (PlayerPrefs.GetInt("NumberofLunch", 0) == 2 && PlayerPrefs.GetInt("GaveScore", 0) != 1)
        {

            GiveScoreDialog.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("NumberofLunch", 0) % 4 == 0 && PlayerPrefs.GetInt("GaveScore", 0) != 1)
        {

            GiveScoreDialog.SetActive(true);
        }
        txtLoading.text = Fa.faConvert("منتظر بمانید...");
        // Resets the time scale in case an earlier scene changed it. WaitForSeconds in the loading
        // coroutines uses scaled time, so a time scale of 0 would stall them.
        Time.timeScale = 1f;
        eventHandler = gameObject.GetComponent<StoreEventHandler>();


        // The prices are fixed text and are not read from the store.
        txtPriceAmmo1.text = Fa.faConvert("3000تومان");
        txtPriceAmmo2.text = Fa.faConvert("4500تومان");
        txtPriceAmmo3.text = Fa.faConvert("1500تومان");

        // The label adds the stored ammo count to the stored remaining-bullet count. GetInt
        // without a default returns 0 when the key is missing.
        txtG3Ammo.text = (PlayerPrefs.GetInt("G3Ammo", 0) +
            PlayerPrefs.GetInt("G3RemainingBullet")).ToString();
        txtRPGAmmo.text = (PlayerPrefs.GetInt("RPGAmmo", 0) +
            PlayerPrefs.GetInt("RPGRemainingBullet")).ToString();


        txtLastWave.text = Fa.faConvert("آخرین موج ");
        // The default wave here is 1, while the analytics labels in PurchaseSucceededEvent default
        // to 0.
        txtLastWaveNumber.text = PlayerPrefs.GetInt("WaveNumber", 1).ToString();

        txtScore.text = PlayerPrefs.GetInt("HighScore", 0).ToString();


        // PurchaseSucceededEvent sets this flag to 1, so after any successful purchase every later
        // launch keeps the plugin disabled.
        if (PlayerPrefs.GetInt("disableAdad", 0) == 1)
        {
            AndroidJavaClass ajc = new AndroidJavaClass("ir.adad.AdadUnityPlugin");
            ajc.CallStatic("setDisabled", "true");
        }
        else
        {
            AndroidJavaClass ajc = new AndroidJavaClass("ir.adad.AdadUnityPlugin");
            ajc.CallStatic("setDisabled", "false");
        }
        
        // Any exception from getting or starting the store is caught and dropped, so the rest of
        // the menu works either way.
        try
        {
            storeHandler = StoreHandler.Instance;
            storeHandler.StartStore(eventHandler
                , "YOUR_CAFEBAZAAR_RSA_PUBLIC_KEY",
                "sampledev"
            );
           
        }
        catch (System.Exception ex)
        {

        }
    }

    // Update is called once per frame
    void Update()
    {
        if (gameObjectLoadScreen.activeInHierarchy)
        {
        }
        // Escape quits only when no panel is flagged as open. Otherwise it closes all four panels
        // and clears the flag, calling the plugin first unless "disableAdad" is 1. The rating
        // dialog and the loading panel are not closed here.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isAnythingEnabled)
            {
                Application.Quit();
            }
            else
            {
                if (PlayerPrefs.GetInt("disableAdad", 0) != 1)
                {
                    AndroidJavaClass ajc = new AndroidJavaClass("ir.adad.AdadUnityPlugin");
                    ajc.CallStatic("setDisabled", "fasle");
                }
                gameObjectHelp.SetActive(false);
                gameObjectAboutUs.SetActive(false);
                gameObjectLeaderBoard.SetActive(false);
                GameObjectShopPanel.SetActive(false);
                isAnythingEnabled = false;
            }
        }
    }

    /// <summary>
    /// Leaves the shop as it is. If the shop is still open the flag stays true, so the next Escape
    /// closes panels instead of quitting.
    /// </summary>
    public void onBtnBack()
    {
        gameObjectHelp.SetActive(false);
        gameObjectAboutUs.SetActive(false);
        gameObjectLeaderBoard.SetActive(false);
        isAnythingEnabled = GameObjectShopPanel.activeSelf;
    }

    /// <summary>
    /// This button and Continue differ only in the value written to
    /// SmartWaveManager.countinueMission.
    /// </summary>
    public void OnBtnStartGame_Click()
    {
        
        prog = 0;
        SmartWaveManager.countinueMission = false;
        gameObjectLoadScreen.SetActive(true);
        // The coroutine is started by name, so StopCoroutine with the same string could stop it.
        StartCoroutine("_loadGameScene_");
        StartCoroutine(LoadProgressCounter());
    }
    public void OnBtnCountinueGame_Click()
    {
        prog = 0;
        SmartWaveManager.countinueMission = true;
        gameObjectLoadScreen.SetActive(true);
        StartCoroutine("_loadGameScene_");
        StartCoroutine(LoadProgressCounter());
    }
    public void OnBtnHelp_Click()
    {
        gameObjectHelp.SetActive(true);
        isAnythingEnabled = true;
    }
    /// <summary>
    /// About and leaderboard both pass "true" to the plugin before opening; help does not call the
    /// plugin.
    /// </summary>
    public void OnBtnAbout_Click()
    {
        AndroidJavaClass ajc = new AndroidJavaClass("ir.adad.AdadUnityPlugin");
        ajc.CallStatic("setDisabled", "true");
        gameObjectAboutUs.SetActive(true);
        isAnythingEnabled = true;
    }
    public void OnBtnExit_Click()
    {
        Application.Quit();
    }

    public void OnBtnLeaderBoard_Click()
    {
        AndroidJavaClass ajc = new AndroidJavaClass("ir.adad.AdadUnityPlugin");
        ajc.CallStatic("setDisabled", "true");
        gameObjectLeaderBoard.SetActive(true);
        isAnythingEnabled = true;
    }
    /// <summary>
    /// Only resets "registerScore" to 0.
    /// </summary>
    public void OnBtnLogin_Click()
    {
        PlayerPrefs.SetInt("registerScore", 0);
        
    }

    public void onGiveScoreClick()
    {
        GiveScoreDialog.SetActive(false);
    }

    /// <summary>
    /// With allowSceneActivation false, Unity stops progress at 0.9 and does not activate the scene
    /// until LoadProgressCounter sets it back to true.
    /// </summary>
    IEnumerator _loadGameScene_()
    {
        yield return new WaitForSeconds(.3f);
        LoadAsync = Application.LoadLevelAsync("Scene 3");
        LoadAsync.allowSceneActivation = false;
        yield return LoadAsync;
    }

    /// <summary>
    /// Moves prog toward LoadAsync.progress by a factor of deltaTime*10 each frame. If progress
    /// sits at 0.9, at 60 fps prog passes 0.8 after about 13 frames. Reaching 0.8, or 12 seconds
    /// passing since the loop began, snaps prog to 1, which ends the loop and lets the scene
    /// activate.
    /// </summary>
    IEnumerator LoadProgressCounter()
    {
        yield return new WaitForSeconds(0.3f);
        float time = Time.time;
        while (prog <= 0.8f)
        {
            prog = Mathf.Lerp(prog,
            LoadAsync.progress, Time.deltaTime * 10f);
            if (prog >= .8f || Time.time - time > 12)//if game can't load in 12 seconds it will force loading scene!!
            {
                prog = 1f;
            }
            loadingProgress.fillAmount = prog;
            yield return null;
        }
        loadingProgress.fillAmount = 1;
        LoadAsync.allowSceneActivation = true;
    }

    private void OnEnable()
    {
    }
    private void OnDisable()
    {
    }

    /// <summary>
    /// Ignores sku and only sets the plugin to disabled.
    /// </summary>
    public void GetPurchasesFinishedEvent(string sku)
    {
        AndroidJavaClass ajc = new AndroidJavaClass("ir.adad.AdadUnityPlugin");
        ajc.CallStatic("setDisabled", "true");
    }
    /// <summary>
    /// Logs analytics for the three known SKUs and adds no ammo itself;
    /// ConsumeSkuFinishedEventSuccessed does the crediting. The first purchase ever (First Shop is
    /// 0) logs a FirstShop event and a time-bucket event, then sets First Shop. Later purchases log
    /// Item Shop with the raw stored time as the value. Both paths end with Wave Shop, whose value
    /// is G3Ammo + RPGAmmo*10; for example, 30 and 2 give 50.
    /// </summary>
    public void PurchaseSucceededEvent(string purchasedSku)
    {
        Debug.Log("UNITY: PurchaseSucceededEvent " + purchasedSku.ToString());

        switch (purchasedSku)
        {
            // Ammo4 is labelled RPG, Ammo5 is labelled G3 and Ammo3 is labelled Armor in every
            // event.
            case "Ammo4":
                if (PlayerPrefs.GetInt("First Shop", 0) == 0)
                {
                    googleAnalytics.LogEvent(new EventHitBuilder()
                                                .SetEventCategory("Shop")
                                                .SetEventAction("FirstShop")
                                                .SetEventLabel("RPG")
                                                .SetEventValue(0));//1

                    // The stored float is cast to long and then widened back to float, so the
                    // fraction is dropped. For example, 5.7 becomes 5, which falls in "0-5 min".
                    googleAnalytics.LogEvent(new EventHitBuilder()
                                                .SetEventCategory("Shop")
                                                .SetEventAction("RPG FirstShop")
                                                .SetEventLabel(TotalTimeStep((long)PlayerPrefs.GetFloat("TotalTimeOnLevel",0)))
                                                .SetEventValue(0));//2
                    PlayerPrefs.SetInt("First Shop", 1);

                    string wave = "Wave " + PlayerPrefs.GetInt("WaveNumber", 0);
                    googleAnalytics.LogEvent(new EventHitBuilder()
                        .SetEventCategory("Shop")
                        .SetEventAction("Wave Shop")
                        .SetEventLabel(wave)
                        .SetEventValue(PlayerPrefs.GetInt("G3Ammo", 0) + PlayerPrefs.GetInt("RPGAmmo", 0)*10));//3
                }
                else
                {
                   
                    googleAnalytics.LogEvent(new EventHitBuilder()
                        .SetEventCategory("Shop")
                        .SetEventAction("Item Shop")
                        .SetEventLabel("RPG")
                        .SetEventValue((long)PlayerPrefs.GetFloat("TotalTimeOnLevel", 0)));//4

                    string wave = "Wave " + PlayerPrefs.GetInt("WaveNumber", 0);
                    googleAnalytics.LogEvent(new EventHitBuilder()
                        .SetEventCategory("Shop")
                        .SetEventAction("Wave Shop")
                        .SetEventLabel(wave)
                        .SetEventValue(PlayerPrefs.GetInt("G3Ammo", 0) + PlayerPrefs.GetInt("RPGAmmo", 0) * 10));//5
                }
                break;
            case "Ammo5":
                if (PlayerPrefs.GetInt("First Shop", 0) == 0)
                {
                    googleAnalytics.LogEvent(new EventHitBuilder()
                                                .SetEventCategory("Shop")
                                                .SetEventAction("FirstShop")
                                                .SetEventLabel("G3")
                                                .SetEventValue(0));//6

                    googleAnalytics.LogEvent(new EventHitBuilder()
                                                .SetEventCategory("Shop")
                                                .SetEventAction("G3 FirstShop")
                                                .SetEventLabel(TotalTimeStep((long)PlayerPrefs.GetFloat("TotalTimeOnLevel", 0)))
                                                .SetEventValue(0));//7
                    PlayerPrefs.SetInt("First Shop", 1);

                    string wave = "Wave " + PlayerPrefs.GetInt("WaveNumber", 0);
                    googleAnalytics.LogEvent(new EventHitBuilder()
                        .SetEventCategory("Shop")
                        .SetEventAction("Wave Shop")
                        .SetEventLabel(wave)
                        .SetEventValue(PlayerPrefs.GetInt("G3Ammo", 0) + PlayerPrefs.GetInt("RPGAmmo", 0) * 10));//8
                }
                else
                {
                    
                    googleAnalytics.LogEvent(new EventHitBuilder()
                        .SetEventCategory("Shop")
                        .SetEventAction("Item Shop")
                        .SetEventLabel("G3")
                        .SetEventValue((long)PlayerPrefs.GetFloat("TotalTimeOnLevel", 0)));//9
                    
                    string wave = "Wave " + PlayerPrefs.GetInt("WaveNumber", 0);
                    googleAnalytics.LogEvent(new EventHitBuilder()
                        .SetEventCategory("Shop")
                        .SetEventAction("Wave Shop")
                        .SetEventLabel(wave)
                        .SetEventValue(PlayerPrefs.GetInt("G3Ammo", 0) + PlayerPrefs.GetInt("RPGAmmo", 0) * 10));//10
                }
                break;
            case "Ammo3":
                if (PlayerPrefs.GetInt("First Shop", 0) == 0)
                {
                    googleAnalytics.LogEvent(new EventHitBuilder()
                                                .SetEventCategory("Shop")
                                                .SetEventAction("FirstShop")
                                                .SetEventLabel("Armor")
                                                .SetEventValue(0));//11

                    googleAnalytics.LogEvent(new EventHitBuilder()
                                                .SetEventCategory("Shop")
                                                .SetEventAction("Armor FirstShop")
                                                .SetEventLabel(TotalTimeStep((long)PlayerPrefs.GetFloat("TotalTimeOnLevel", 0)))
                                                .SetEventValue(0));//12
                    PlayerPrefs.SetInt("First Shop", 1);
                    string wave = "Wave " + PlayerPrefs.GetInt("WaveNumber", 0);
                    googleAnalytics.LogEvent(new EventHitBuilder()
                        .SetEventCategory("Shop")
                        .SetEventAction("Wave Shop")
                        .SetEventLabel(wave)
                        .SetEventValue(PlayerPrefs.GetInt("G3Ammo", 0) + PlayerPrefs.GetInt("RPGAmmo", 0) * 10));//13
                }
                else
                {
                    
                    googleAnalytics.LogEvent(new EventHitBuilder()
                        .SetEventCategory("Shop")
                        .SetEventAction("Item Shop")
                        .SetEventLabel("Armor")
                        .SetEventValue((long)PlayerPrefs.GetFloat("TotalTimeOnLevel", 0)));//14

                    string wave = "Wave " + PlayerPrefs.GetInt("WaveNumber", 0);
                    googleAnalytics.LogEvent(new EventHitBuilder()
                        .SetEventCategory("Shop")
                        .SetEventAction("Wave Shop")
                        .SetEventLabel(wave)
                        .SetEventValue(PlayerPrefs.GetInt("G3Ammo", 0) + PlayerPrefs.GetInt("RPGAmmo", 0) * 10));//15
                }
                break;   
        }
            // Runs for every SKU, including ones with no case, so any successful purchase sets
            // "disableAdad" to 1 from then on.
            AndroidJavaClass ajc = new AndroidJavaClass("ir.adad.AdadUnityPlugin");
            ajc.CallStatic("setDisabled", "true");
            PlayerPrefs.SetInt("disableAdad", 1);

    }

    /// <summary>
    /// Each bucket's upper bound is inclusive: 5 gives "0-5 min", 5.5 gives "5-10 min", 50 gives
    /// "30-50 min" and 51 gives "more than 50 min". Negative values land in "0-5 min". "NA" is
    /// returned only when every comparison is false, which is the case for NaN.
    /// </summary>
    string TotalTimeStep(float time)
    {
        if (time <= 5)
        {
            return "0-5 min";
        }
        else if (time > 5 && time <= 10)
        {
            return "5-10 min";
        }
        else if (time > 10 && time <= 20)
        {
            return "10-20 min";
        }
        else if (time > 20 && time <= 30)
        {
            return "20-30 min";
        }
        else if (time > 30 && time <= 50)
        {
            return "30-50 min";
        }
        else if (time > 50)
        {
            return "more than 50 min";
        }
        return "NA";

    }


    /// <summary>
    /// Only hides the loading panel; nothing is logged or credited.
    /// </summary>
    public void PurchaseCancelledEvent()
    {
        HideLoading();
    }

    public void PurchaseFailedEvent()
    {
        Debug.Log("UNITY: PurchaseFailedEvent ");
        HideLoading();
        UnityAndroidExtras.instance.makeToast("خطایی در روند پرداخت رخ داد.", 0);
    }

    /// <summary>
    /// Hides the loading panel, then adds the per-pack G3 and RPG counts from StoreHandler's static
    /// fields and recomputes the labels the same way Start does. An SKU with no case adds nothing
    /// but still shows the toast.
    /// </summary>
    public void ConsumeSkuFinishedEventSuccessed(string sku)
    {
        HideLoading();
        switch (sku)
        {
            case "Ammo4":
                PlayerPrefs.SetInt("G3Ammo", PlayerPrefs.GetInt("G3Ammo") + StoreHandler.G3Ammo1Count);
                PlayerPrefs.SetInt("RPGAmmo", PlayerPrefs.GetInt("RPGAmmo") + StoreHandler.RPGAmmo1Count);
                txtG3Ammo.text = (PlayerPrefs.GetInt("G3Ammo", 0) + PlayerPrefs.GetInt("G3RemainingBullet")).ToString();
                txtRPGAmmo.text = (PlayerPrefs.GetInt("RPGAmmo", 0) + PlayerPrefs.GetInt("RPGRemainingBullet")).ToString();

                break;
            case "Ammo5":
                PlayerPrefs.SetInt("G3Ammo", PlayerPrefs.GetInt("G3Ammo") + StoreHandler.G3Ammo2Count);
                PlayerPrefs.SetInt("RPGAmmo", PlayerPrefs.GetInt("RPGAmmo") + StoreHandler.RPGAmmo2Count);
                txtG3Ammo.text = (PlayerPrefs.GetInt("G3Ammo", 0) + PlayerPrefs.GetInt("G3RemainingBullet")).ToString();
                txtRPGAmmo.text = (PlayerPrefs.GetInt("RPGAmmo", 0) + PlayerPrefs.GetInt("RPGRemainingBullet")).ToString();
                break;
            case "Ammo3":
                PlayerPrefs.SetInt("G3Ammo", PlayerPrefs.GetInt("G3Ammo") + StoreHandler.G3Ammo3Count);
                PlayerPrefs.SetInt("RPGAmmo", PlayerPrefs.GetInt("RPGAmmo") + StoreHandler.RPGAmmo3Count);
                txtG3Ammo.text = (PlayerPrefs.GetInt("G3Ammo", 0) + PlayerPrefs.GetInt("G3RemainingBullet")).ToString();
                txtRPGAmmo.text = (PlayerPrefs.GetInt("RPGAmmo", 0) + PlayerPrefs.GetInt("RPGRemainingBullet")).ToString();
                break;


        }
        UnityAndroidExtras.instance.makeToast("خرید با موفقیت انجام شد.", 0);
    }

    /// <summary>
    /// Sets the flag so Escape closes the shop. OnBtnCloseShopPanel does not clear the flag, so
    /// after closing the shop that way the next Escape runs the close branch instead of quitting.
    /// </summary>
    public void OnBtnOpenShop()
    {
        GameObjectShopPanel.SetActive(true);
        googleAnalytics.LogScreen("Shop Window");
        isAnythingEnabled = true;
    }

    /// <summary>
    /// The loading panel stays up until a cancel, failure or consume callback hides it.
    /// </summary>
    public void OnBtnAmmo1()
    {
        storeHandler.Purchase(Ammo1);
        ShowLoading();

    }
    /// <summary>
    /// Same flow as OnBtnAmmo1, using the Ammo2 item.
    /// </summary>
    public void OnBtnBuyAmmo2()
    {
        storeHandler.Purchase(Ammo2);
        ShowLoading();
    }
    /// <summary>
    /// Same flow as OnBtnAmmo1, using the Ammo3 item.
    /// </summary>
    public void OnBtnBuyAmmo3()
    {
        storeHandler.Purchase(Ammo3);
        ShowLoading();
    }
    public void OnBtnCloseShopPanel()
    {
        GameObjectShopPanel.SetActive(false);   
    }

    /// <summary>
    /// Shown by the buy buttons. It is hidden by the cancel, failure and consume callbacks;
    /// PurchaseSucceededEvent does not hide it.
    /// </summary>
    public GameObject GameObjectPanelLoading;

    public void ShowLoading()
    {
        GameObjectPanelLoading.SetActive(true);
    }
    public void HideLoading()
    {
        GameObjectPanelLoading.SetActive(false);
    }

    /// <summary>
    /// txtLoading gets its text in Start.
    /// </summary>
    public Text txtGiveScore, txtLoading;
}
