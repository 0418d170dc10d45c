/*
 * Runs the in-game screens of a driving round as a state machine keyed on the shared
 * StaticVariables.mGameState. OnButtonClick sends each named button press, by the current state,
 * to page coroutines, to store and ad calls through ExternalInterfaceHandler, or to scene loads
 * through "LoadingScene". Awake sets the state to VehicleSelection and turns on the free-mode or
 * level root. Start caches the current car's controller, joint and rigidbody, then GamePlay sets
 * the GamePlay state and points the camera at the car. A round ends in ShowLCPage on a win, or in
 * Showprlfpage, whose countdown in Update leads to ShowLFPage unless watchandcontinue's rewarded
 * video resumes the car at the last save point. Reward pages credit StaticVariables.iTotalCoins
 * and animate their numbers with iTween value tweens whose callbacks are found by method name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Exposes one live instance through Instance. Most public fields are scene objects and texts that
/// the page methods switch on and off.
/// </summary>
public class InGameUIHandler : MonoBehaviour
{
    #region Public_Variables
    /// <summary>
    /// Set in Awake, set again in OnEnable if empty, and cleared in OnDisable, so it is null while
    /// this object is disabled.
    /// </summary>
    public static InGameUIHandler Instance;
    /// <summary>
    /// Filled in Start from the car at StaticVariables.sv_icurrentCar. resumegame uses this field
    /// and the two below to reset that car.
    /// </summary>
    private RCC_CarControllerV3 RCCCUrrentCar;
    /// <summary>
    /// GetComponent gives null when the car has no ConfigurableJoint, and resumegame checks for
    /// that before touching the trailer.
    /// </summary>
    private ConfigurableJoint RCCCUrrentTrailer;
    private Rigidbody RCCCUrrentTrailerRigidBody;

    public Text Savepointtext;
    public Text collecedcoinstext;
    public Image colorround;
    /// <summary>
    /// True while the pre-fail countdown runs. Update grows colorround's fill each frame only while
    /// this is set.
    /// </summary>
    public bool prelvlfail;
    public Material _mat;
    /// <summary>
    /// OnEnable gives _mat one texture from this array, chosen at random.
    /// </summary>
    public Texture[] _textures;
    public GameObject freemode;
    /// <summary>
    /// Indexed by StaticVariables.iCurrentLevel - 1, so level 1 is element 0.
    /// </summary>
    public GameObject[] _Levels;
    public GameObject mg_HelpObj;
    public GameObject mg_TaskObj;

    #endregion

    #region Private_Variables
    /// <summary>
    /// Records where the shop was opened from. Only VehicleSelection is ever stored here, and Back
    /// in the shop reopens the vehicle page only for that value.
    /// </summary>
    eGameState mPrevState;

    [Header("STORE BUTTONS:")]
    public GameObject btn_UnlockVehicles_VS;
    public GameObject btn_UnlockVehicles_LC;
    public GameObject btn_UnlockLevels_LF;

    [Header("FADE ::")]
    public Image _img;

    [Header("PAGES ::")]
    public GameObject obj_Rate;
    public GameObject obj_Share;
    public GameObject obj_VS;
    public GameObject obj_Shop;
    public GameObject obj_CC;
    public GameObject obj_InGame;
    public GameObject obj_FreeCash;
    public GameObject obj_CoinShop;
    public GameObject obj_Free500;
    public GameObject obj_Pause;
    public GameObject obj_LC;
    public GameObject obj_LF;
    public GameObject obj_PLF;
    /// <summary>
    /// Current alpha of the fade image _img. It starts at 1, fully opaque, and each fade tween
    /// starts from whatever value this holds.
    /// </summary>
    float alphaVal = 1f;

    [Header("SOCIAL BUTTONS:")]
    public GameObject btn_Rate;
    public GameObject btn_FC_FB;
    public GameObject btn_FC_INSTA;
    public GameObject btn_FC_TWEET;
    public GameObject btn_FC_YOUTUBE;
    public GameObject obj_PlusButton;

    public Text txt_Rewards;
    public Text txt_AirTimeRewards;
    public Text txt_DestructionRewards;
    public Text txt_LevelsRewards;
    public Text txt_Rewards_LF;
    public Text txt_AirTimeRewards_LF;
    public Text txt_DestructionRewards_LF;
    public Text txt_LevelsRewards_LF;

    /// <summary>
    /// The reward fields are shared by the win page, the failed page and the doubling paths.
    /// on2XSuccess and doubleMyScoreWithVideo read rewards as the last page left it.
    /// </summary>
    int rewards = 0;
    int airtimeRewards = 0;
    int levelRewards = 0;
    int destructionRewards = 0;
    public Text txt_AirTimeLC;
    public Text txt_AirTimeLF;
    public GameObject _2XButton;
    public GameObject obj_bestScore;

    public GameObject preLCScoreDoublePopup;
    public Text doubleCoinsTxt;
    /// <summary>
    /// Base bonus for each level, indexed by iCurrentLevel - 1 in ShowLCPage. Level 1 adds 500 and
    /// level 15 adds 1500.
    /// </summary>
    private int[] i_levelScoreArray = new int[] { 500, 550, 600, 650, 700, 750, 800, 850, 900, 950, 1000, 1050, 1100, 1200, 1500 };
    /// <summary>
    /// Set once ScoreDoubleAnim has opened the win page.
    /// </summary>
    private bool isShownDone = false;
    /// <summary>
    /// A single cached WaitForEndOfFrame, reused on every loop of ScoreDoubleAnim so that no new
    /// object is made each frame.
    /// </summary>
    private WaitForEndOfFrame wtend = new WaitForEndOfFrame();
    /// <summary>
    /// Counter shown in doubleCoinsTxt while ScoreDoubleAnim runs. It goes up by 50 each frame.
    /// </summary>
    private int animatingScore;
    /// <summary>
    /// Set when the player skips the doubling popup.
    /// </summary>
    private bool isSkippedDouble;


    public Image img_DamageVal;

    [Header("VC:")]
    public GameObject obj_Locked;
    public GameObject obj_Unlocked;
    public GameObject obj_BuyBtn;
    public GameObject obj_ShareUnlockBtn;
    public GameObject obj_VideoUnlockBtn;
    GameObject obj_SelectedVehicle;
    public CameraSmoothFollow _camScript;
    /// <summary>
    /// 1-based car number that starts at -1. OnBuyClick and OnVideoSuccess index _BuyCost,
    /// _VideoCount and the unlock string with selectedCarNo - 1.
    /// </summary>
    int selectedCarNo = -1;
    public Text txt_BuyVal;
    public Text txt_VideoVal;
    public GameObject _Player;
    public Text txt_Rate;
    public Text txt_Share;

    public Text txt_AirTimeVal;
    public GameObject Airtime_val;
    /// <summary>
    /// Airtime in seconds, as last reported to UpdateAirTime. The result pages show it and turn it
    /// into the airtime reward.
    /// </summary>
    float i_AirtimeVal;

    public Image _GasImg;

    #endregion

    #region VEHICLE_CUSTOMIZATION
    public RCC_MobileButtons script_RCC_Mobile;
    public Image mImg_btnControl;
    public Sprite msprite_Steering;
    public Sprite msprite_Button;
    #endregion

    #region UNITY_FUNCTIONS
    /// <summary>
    /// Runs before Start. The fade overlay starts fading out at once. In Levels mode either the
    /// free-mode root or the root of the current level is enabled, and level 1 also shows the help
    /// panel.
    /// </summary>
    void Awake()
    {
        Instance = this;
        // Stays VehicleSelection only until Start calls GamePlay, which switches it to GamePlay.
        StaticVariables.mGameState = eGameState.VehicleSelection;
        FadeOut();
        if (StaticVariables.mMode == eMODE.Levels)
        {
            if (MenuHandler.freemode)
            {
                freemode.SetActive(true);
            }
            else
            {
                // For example, iCurrentLevel 3 enables _Levels[2].
                _Levels[StaticVariables.iCurrentLevel - 1].SetActive(true);
                if (StaticVariables.iCurrentLevel == 1)
                {
                    mg_HelpObj.SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// Restores Instance if OnDisable cleared it and applies the saved sound setting to the global
    /// AudioListener volume.
    /// </summary>
    void OnEnable()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        AudioListener.volume = StaticVariables.iSoundStatus;
        // The int overload of Random.Range excludes its upper bound, so with 4 textures the index
        // is 0 to 3.
        int _tex = Random.Range(0, _textures.Length);

        _mat.mainTexture = _textures[_tex];

    }
    /// <summary>
    /// Clears the static reference so that nothing reaches this handler while it is inactive.
    /// </summary>
    void OnDisable()
    {
        if (Instance)
        {
            Instance = null;
        }
    }
    // Use this for initialization
    void Start()
    {
        // Resets per-round state. The collected-coin counter must start at 0 because ShowLCPage
        // pays 500 for each coin.
        prelvlfail = false;
        coiningame.collectedcoinnum = 0;
        // Hides the unlock and social buttons that no longer apply before any page is shown.
        SetUnlockButtonVisibility();
        SetSocialButtonVisibility();
        ControlsSet();
        // Enters gameplay straight away. The OnPlayClick path with the door animation is reached
        // only through the vehicle-selection Play button.
        GamePlay();
        if (SoundsHandler.Instance)
        {
            SoundsHandler.Instance.OnChangeBGSound(eBGSoundSource.GamePlay);
        }
        // All three components are read from the same car object in
        // InGameCarHandler.mg_inGameCarArray.
        RCCCUrrentCar = InGameCarHandler.instance.mg_inGameCarArray[StaticVariables.sv_icurrentCar].GetComponent<RCC_CarControllerV3>();
        RCCCUrrentTrailer = InGameCarHandler.instance.mg_inGameCarArray[StaticVariables.sv_icurrentCar].GetComponent<ConfigurableJoint>();
        RCCCUrrentTrailerRigidBody = InGameCarHandler.instance.mg_inGameCarArray[StaticVariables.sv_icurrentCar].GetComponent<Rigidbody>();
        AdSetupController.instance.RunActions(AdSetupController.PageType.InGame, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // The fill grows by 0.005 each frame, so from 0 it reaches 1 after about 200 frames,
        // roughly 3.3 s at 60 fps. Image.fillAmount is clamped to 0..1, so the sum settles on
        // exactly 1.
        if (prelvlfail)
        {
            colorround.fillAmount += 0.005f;

            if(colorround.fillAmount == 1)
            {
               
                // Clears the flag and the fill first so that this branch runs only once before the
                // failed page opens.
                prelvlfail = false;
                colorround.fillAmount = 0;
                StartCoroutine(ShowLFPage(0.1f));
                obj_PLF.SetActive(false);
            }
        }
    }
    /// <summary>
    /// The same button name can mean different things in different states. "Play" waits 0.5 s and
    /// then calls OnPlayClick in VehicleSelection, but goes to the next level on the win page. In
    /// state None, or with a name the current state does not list, a press only plays the click
    /// sound and logs.
    /// </summary>
    public void OnButtonClick(string _btnName)
    {
        if (SoundsHandler.Instance)
        {
            SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.Button);
        }
        Debug.Log("::" + _btnName);
        switch (StaticVariables.mGameState)
        {
            case eGameState.VehicleSelection:
                if (_btnName == "Play")
                {
                    // Setting the state to None before the delayed call means that repeated Play
                    // presses during the 0.5 s wait are ignored.
                    StaticVariables.mGameState = eGameState.None;
                    Invoke("OnPlayClick", 0.5f);
                }
                else if (_btnName == "CoinShop")
                {
                    // Remembered so that Back in the shop returns to this page.
                    mPrevState = eGameState.VehicleSelection;
                    StaticVariables.mGameState = eGameState.None;
                    // Both coroutines run at once. The shop opens after 0.03 s and the vehicle
                    // page closes after 0.05 s.
                    StartCoroutine(CloseVehicleSelectionPage(0.05f));
                    StartCoroutine(ShowShopPage(0.03f));
                }
                else if (_btnName == "Free500")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.CoinVideoAds, null);
                }
                else if (_btnName == "MoreGames")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.MoreGames, null);
                }
                else if (_btnName == "FreeCash")
                {
                    StaticVariables.mGameState = eGameState.None;
                    StartCoroutine(CloseVehicleSelectionPage(0.05f));
                    StartCoroutine(ShowFreeCashPage(0.03f));
                }
                else if (_btnName == "Buy")
                {
                    OnBuyClick();
                }
                else if (_btnName == "VideoUnlock")
                {
                    // A successful video comes back to OnInAppReturn as CharacterUnlockVideoAds,
                    // which counts views toward the unlock.
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.CharacterUnlockVideoAds, OnInAppReturn);
                }
                else if (_btnName == "ShareUnlock")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.FBShare, OnInAppReturn);
                }
                else if (_btnName == "UnlockVehicles")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.UnlockAllUpgrades, OnInAppReturn);
                }
                else if(_btnName == "Menu")
                {
                    // Every scene change goes through "LoadingScene", with the target scene stored
                    // in str_SceneToLoad.
                    StaticVariables.str_SceneToLoad = "F_Menu";
                    SceneManager.LoadScene("LoadingScene");
                }
                break;
            case eGameState.FreeCash:
                if (_btnName == "Free500")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.CoinVideoAds, null);
                }
                else if (_btnName == "MoreGames")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.MoreGames, null);
                }
                else if (_btnName == "Back")
                {
                    StaticVariables.mGameState = eGameState.None;
                    StartCoroutine(CloseFreeCashPage(0.1f));
                    StartCoroutine(ShowVehicleSelectionPage(0.02f));
                }
                else if (_btnName == "FreeCashLike")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.FreeCash_FB, null);
                    // Checks the button status again after 1 s, so a social button whose status
                    // has turned true is hidden.
                    Invoke("SetSocialButtonVisibility", 1f);
                }
                else if (_btnName == "FreeCashInsta")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.FreeCash_Insta, null);
                    Invoke("SetSocialButtonVisibility", 1f);
                }
                else if (_btnName == "FreeCashTweet")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.FreeCash_twitter, null);
                    Invoke("SetSocialButtonVisibility", 1f);
                }
                else if (_btnName == "FreeCashYoutube")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.FreeCash_Youtube, null);
                    Invoke("SetSocialButtonVisibility", 1f);
                }
                else if (_btnName == "FreeCashVideo")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.ShopVideoAds, OnInAppReturn);
                }
                break;
            case eGameState.Shop:
                if (_btnName == "Buy1")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.CoinPack1, OnInAppReturn);
                }
                else if (_btnName == "Buy2")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.CoinPack2, OnInAppReturn);
                }
                else if (_btnName == "Buy3")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.CoinPack3, OnInAppReturn);
                }
                else if (_btnName == "Buy4")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.CoinPack4, OnInAppReturn);
                }
                else if (_btnName == "Buy5")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.CoinPack5, OnInAppReturn);
                }
                else if (_btnName == "FreeVideo")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.ShopVideoAds, OnInAppReturn);
                }
                else if (_btnName == "Free500")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.CoinVideoAds, null);
                }
                else if (_btnName == "MoreGames")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.MoreGames, null);
                }
                else if (_btnName == "Back")
                {
                    StaticVariables.mGameState = eGameState.None;
                    StartCoroutine(CloseShopPage(0.1f));
                    // If the shop was opened from any other place, Back only closes it.
                    if (mPrevState == eGameState.VehicleSelection)
                    {
                        StartCoroutine(ShowVehicleSelectionPage(0.1f));
                    }
                }
                break;
            case eGameState.GamePlay:
                if (_btnName == "Pause")
                {
                    StaticVariables.mGameState = eGameState.None;

                    // The ad call happens first. Time stops only when ShowPausePage runs 0.5 s
                    // later.
                    ExternalInterfaceHandler.Instance.OnAdsRelatedCalls(eADS_STATE.Upgrades, StaticVariables.iCurrentLevel);

                    StartCoroutine(ShowPausePage(0.5f));
                }
                else if(_btnName == "Camera")
                {
                    _camScript.OnCameraButtonChnageCameraPoint();
                }
                else if(_btnName == "Controls")
                {
                    ChangeControls();
                }
                break;
            case eGameState.Pause:
                if (_btnName == "Resume")
                {
                    // ClosePausePage restores the time scale and returns the state to GamePlay.
                    ClosePausePage(0f);
                }
                else if (_btnName == "Menu")
                {
                    // Time.timeScale is global and outlives scene loads, so it must be set back
                    // from the paused 0 before leaving.
                    Time.timeScale = 1f;
                    StaticVariables.str_SceneToLoad = "F_Menu";
                    SceneManager.LoadScene("LoadingScene");
                }
                else if (_btnName == "Retry")
                {
                    Time.timeScale = 1f;
                    // Retry on the pause page opens the failed page instead of reloading.
                    // ShowLFPage also hides the pause panel.
                    StartCoroutine(ShowLFPage(0.1f));
				}
                    else if(_btnName == "MoreGames")
                    {
                        ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.MoreGames, null);
                    }
                    break;
            case eGameState.LevelWin:
                if (_btnName == "Menu")
                {
                    Time.timeScale = 1f;
                    StaticVariables.str_SceneToLoad = "F_Menu";
                    SceneManager.LoadScene("LoadingScene");
                }
                else if (_btnName == "Play")
                {
                    OnNextClick();
                }
                else if (_btnName == "MoreGames")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.MoreGames, null);
                }
                else if (_btnName == "WhatsAppShare")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.WhatsAppShare, null);
                }
                else if (_btnName == "FBShare")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.FBShare, null);
                }
                else if (_btnName == "Free500")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.CoinVideoAds, null);
                }
                else if (_btnName == "FreeGift")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.FreeCash_GiftBox, null);
                }
                else if (_btnName == "UnlockVehicles")
                {
                    // Calls BuyItem first and then the external unlock. A successful purchase
                    // comes back to OnInAppReturn as UnlockAllUpgrades.
                    AdSetupController.instance.BuyItem(1,true);
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.UnlockAllUpgrades, OnInAppReturn);
                }
                else if (_btnName == "2X")
                {
                    // A finished video comes back as RewardVideoAds, which shows a message and
                    // calls on2XSuccess.
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.RewardVideoAds, OnInAppReturn);
                }
                break;
            case eGameState.LevelFailed:
                if (_btnName == "Menu")
                {
                    Time.timeScale = 1f;
                    StaticVariables.str_SceneToLoad = "F_Menu";
                    SceneManager.LoadScene("LoadingScene");
                }
                else if (_btnName == "Retry")
                {
                    // Retry on the failed page reloads through the upgrade scene, not the level
                    // scene.
                    StaticVariables.str_SceneToLoad = "F_Upgrade";
                    SceneManager.LoadScene("LoadingScene");
                }
                else if (_btnName == "MoreGames")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.MoreGames, null);
                }
                else if (_btnName == "Free500")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.CoinVideoAds, null);
                }
                else if (_btnName == "UnlockLevels")
                {
                    AdSetupController.instance.BuyItem(0, true);
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.UnlockAllLevels, OnInAppReturn);
                }
                else if (_btnName == "FreeGift")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.FreeCash_GiftBox, null);
                }
                break;
            case eGameState.Rate:
                if (_btnName == "RateNow")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.Rate, null);
                    // The rate and share pages both leave through LoadNextScene after 1 s, whether
                    // the player acts or declines.
                    Invoke("LoadNextScene", 1f);
                }
                else if (_btnName == "RateLater")
                {
                    Invoke("LoadNextScene", 1f);
                }
                break;
            case eGameState.Share:
                if (_btnName == "ShareNow")
                {
                    ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.FBShare, null);
                    Invoke("LoadNextScene", 1f);
                }
                else if (_btnName == "ShareLater")
                {
                    Invoke("LoadNextScene", 1f);
                }
                break;
        }
    }
    /// <summary>
    /// Only a true result resumes the round. On false the countdown keeps running and still leads
    /// to the failed page.
    /// </summary>
    public void watchandcontinue()
    {
        AdSetupController.instance.ShowRewardVideoWithCallback((bool result) =>
        {
            if(result)
            {
                resumegame();
            }
        });
    }
    /// <summary>
    /// Stops the countdown. With no save point reached it reloads the current scene. Otherwise it
    /// moves the camera script's target to the save point's position and rotation, holds the car
    /// still for 1 s and shows the driving screen again.
    /// </summary>
    void resumegame()
    {
        prelvlfail = false;
        colorround.fillAmount = 0;
        
        if (SavePointHandler._instance.LastSavePointTransform == null)
        {
            Application.LoadLevel(Application.loadedLevel);
        }
        else
        {
            // Switches back to GamePlay so that Pause and the camera buttons work again.
            StaticVariables.mGameState = eGameState.GamePlay;

            // Repair plus a huge handbrake keep the car in place while it settles. UndoingResets
            // clears both after 1 s.
            RCCCUrrentCar.repairNow = true;
            RCCCUrrentCar.handbrakeInput = 1000000f;

            // Physics must be active for the zeroed velocity to apply. Gravity stays off until
            // UndoingResets turns it back on.
            RCCCUrrentCar.GetComponent<Rigidbody>().isKinematic = false;
            RCCCUrrentCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
            RCCCUrrentCar.GetComponent<Rigidbody>().useGravity = false;
            CameraSmoothFollow._instance.target.transform.rotation = SavePointHandler._instance.LastSavePointTransform.rotation;
            CameraSmoothFollow._instance.target.transform.position = SavePointHandler._instance.LastSavePointTransform.position;
            obj_PLF.SetActive(false);
            obj_InGame.SetActive(true);
            Invoke("UndoingResets", 1f);
        }
        // Runs on both branches. It locks the joint's X and Y swing and stops the trailer for 0.2
        // s, then ResettingTrailers releases it.
        if (RCCCUrrentTrailer && RCCCUrrentTrailer.gameObject != null)
        {
            RCCCUrrentTrailer.angularXMotion = ConfigurableJointMotion.Locked;
            RCCCUrrentTrailer.angularYMotion = ConfigurableJointMotion.Locked;
            RCCCUrrentTrailerRigidBody.velocity = Vector3.zero;
            RCCCUrrentTrailerRigidBody.angularVelocity = Vector3.zero;
            RCCCUrrentTrailerRigidBody.useGravity = false;
            Invoke("ResettingTrailers", 0.2f);
        }
        // Fixed camera distance 6 and height 2 after a resume, instead of a vehicle preset.
        _camScript.UpdateCameraDistanceVal(6);
        _camScript.UpdateCameraHeightVal(2);
    }
    /// <summary>
    /// Second half of resumegame after 1 s: the car becomes drivable and falls normally again.
    /// </summary>
    void UndoingResets()
    {
        RCCCUrrentCar.repairNow = false;
        RCCCUrrentCar.handbrakeInput = 0;
        RCCCUrrentCar.GetComponent<Rigidbody>().useGravity = true;

    }
    /// <summary>
    /// Second half of the trailer reset after 0.2 s: the joint returns to Limited motion and
    /// gravity is turned back on.
    /// </summary>
    void ResettingTrailers()
    {
        RCCCUrrentTrailer.angularXMotion = ConfigurableJointMotion.Limited;
        RCCCUrrentTrailer.angularYMotion = ConfigurableJointMotion.Limited;
        RCCCUrrentTrailerRigidBody.useGravity = true;
    }
    /// <summary>
    /// Callback for external calls. Coin packs and the shop video add their StaticVariables amounts
    /// to iTotalCoins. The unlock-all results set the unlock data to its full value and then hide
    /// the matching buttons.
    /// </summary>
    public void OnInAppReturn(eBUTTON_CALL_STATE mState)
    {
        switch (mState)
        {
            case eBUTTON_CALL_STATE.CharacterUnlockVideoAds:
                OnVideoSuccess();
                break;
            case eBUTTON_CALL_STATE.FBShare:
                OnShareSuccess();
                break;
            case eBUTTON_CALL_STATE.RewardVideoAds:
                ExternalInterfaceHandler.Instance.ShowToastMsg("Congratulations !, Rewards Doubled Successfully..!!");
                on2XSuccess();
                break;
            case eBUTTON_CALL_STATE.CoinPack1:
                StaticVariables.iTotalCoins += StaticVariables._ShopCoin1;
                ExternalInterfaceHandler.Instance.ShowToastMsg("Congratulations !," + StaticVariables._ShopCoin1 + " Coins Added Successfully..!!");
                break;
            case eBUTTON_CALL_STATE.CoinPack2:
                StaticVariables.iTotalCoins += StaticVariables._ShopCoin2;
                ExternalInterfaceHandler.Instance.ShowToastMsg("Congratulations !," + StaticVariables._ShopCoin2 + " Coins Added Successfully..!!");
                break;
            case eBUTTON_CALL_STATE.CoinPack3:
                StaticVariables.iTotalCoins += StaticVariables._ShopCoin3;
                ExternalInterfaceHandler.Instance.ShowToastMsg("Congratulations !," + StaticVariables._ShopCoin3 + " Coins Added Successfully..!!");
                break;
            case eBUTTON_CALL_STATE.CoinPack4:
                StaticVariables.iTotalCoins += StaticVariables._ShopCoin4;
                ExternalInterfaceHandler.Instance.ShowToastMsg("Congratulations !," + StaticVariables._ShopCoin4 + " Coins Added Successfully..!!");
                break;
            case eBUTTON_CALL_STATE.CoinPack5:
                StaticVariables.iTotalCoins += StaticVariables._ShopCoin5;
                ExternalInterfaceHandler.Instance.ShowToastMsg("Congratulations !," + StaticVariables._ShopCoin5 + " Coins Added Successfully..!!");
                break;
            case eBUTTON_CALL_STATE.ShopVideoAds:
                StaticVariables.iTotalCoins += StaticVariables._WatchVideoShop;
                ExternalInterfaceHandler.Instance.ShowToastMsg("Congratulations !," + StaticVariables._WatchVideoShop + " Coins Added Successfully..!!");
                break;
            case eBUTTON_CALL_STATE.UnlockAllUpgrades:
                ExternalInterfaceHandler.Instance.ShowToastMsg("Congratulations !, All Vehicels Unlocked Successfully..!!");
                // Copying the reference string makes strUnlockedVehicles equal to
                // strUnlockedVehiclesRef, which is the test SetUnlockButtonVisibility uses.
                StaticVariables.strUnlockedVehicles = StaticVariables.strUnlockedVehiclesRef;
                SetUnlockButtonVisibility();
                break;
            case eBUTTON_CALL_STATE.UnlockAllLevels:
                ExternalInterfaceHandler.Instance.ShowToastMsg("Congratulations !, All Levels Unlocked Successfully..!!");
                StaticVariables.iUnlockLevels = StaticVariables.iTotalLevels;
                SetUnlockButtonVisibility();
                break;
        }
    }
    /// <summary>
    /// Only hides buttons and never shows them again. Vehicle buttons go when the unlock string
    /// equals the reference string. The level button goes when iUnlockLevels equals iTotalLevels.
    /// </summary>
    void SetUnlockButtonVisibility()
    {
        bool areVehiclesUnlocked = false;

        if (StaticVariables.strUnlockedVehicles == StaticVariables.strUnlockedVehiclesRef)
        {
            areVehiclesUnlocked = true;
        }
        if (areVehiclesUnlocked)
        {
            btn_UnlockVehicles_VS.SetActive(false);
            btn_UnlockVehicles_LC.SetActive(false);
            if (StaticVariables.mGameState == eGameState.VehicleSelection)
            {
                OnTriggerCarEnter(selectedCarNo, obj_SelectedVehicle);
            }
        }

        if (StaticVariables.iUnlockLevels == StaticVariables.iTotalLevels)
        {
            btn_UnlockLevels_LF.SetActive(false);
        }
    }
    /// <summary>
    /// Both fades last 0.25 s, run linear and start from the current alphaVal, so a fade that is
    /// interrupted carries on from where it stopped.
    /// </summary>
    public void FadeIn()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", alphaVal, "to", 1f, "time", 0.25f, "easetype", iTween.EaseType.linear, "onupdate", "OnValueChange", "onupdatetarget", gameObject));
    }
    public void FadeOut()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", alphaVal, "to", 0f, "time", 0.25f, "easetype", iTween.EaseType.linear, "onupdate", "OnValueChange", "onupdatetarget", gameObject));
    }
    /// <summary>
    /// iTween target for both fades. It keeps the image's colour and changes only its alpha.
    /// </summary>
    public void OnValueChange(float valChange)
    {
        alphaVal = valChange;
        _img.color = new Color(_img.color.r, _img.color.g, _img.color.b, alphaVal);
    }
    /// <summary>
    /// A button is hidden when the external handler reports its status as true. Nothing here turns
    /// a button back on.
    /// </summary>
    void SetSocialButtonVisibility()
    {
        if (ExternalInterfaceHandler.Instance.getSocialButtonStatus(eBUTTON_CALL_STATE.FreeCash_FB))
        {
            btn_FC_FB.SetActive(false);
        }
        if (ExternalInterfaceHandler.Instance.getSocialButtonStatus(eBUTTON_CALL_STATE.FreeCash_Insta))
        {
            btn_FC_INSTA.SetActive(false);
        }
        if (ExternalInterfaceHandler.Instance.getSocialButtonStatus(eBUTTON_CALL_STATE.FreeCash_twitter))
        {
            btn_FC_TWEET.SetActive(false);
        }
        if (ExternalInterfaceHandler.Instance.getSocialButtonStatus(eBUTTON_CALL_STATE.FreeCash_Youtube))
        {
            btn_FC_YOUTUBE.SetActive(false);
        }
    }
    /// <summary>
    /// Shows or hides the plus button together with the ButtonClickAnimation on its parent.
    /// </summary>
    void SetPlusButtonState(bool Visibility)
    {
        obj_PlusButton.SetActive(Visibility);
        obj_PlusButton.transform.parent.GetComponent<ButtonClickAnimation>().enabled = Visibility;
    }
    IEnumerator ShowShopPage(float delay = 0f)
    {
        yield return new WaitForSeconds(delay);
        // The state is set to None again after the delay. The shop's own state is passed to its
        // entry animation.
        StaticVariables.mGameState = eGameState.None;
        SetPlusButtonState(false);
        obj_Shop.SetActive(true);
        StartCoroutine(obj_Shop.GetComponent<PopUpAnimationHandler>().EntryAnimation(eGameState.Shop));
    }
    IEnumerator CloseShopPage(float delay = 0f)
    {
        yield return new WaitForSeconds(delay);

        StartCoroutine(obj_Shop.GetComponent<PopUpAnimationHandler>().ExitAnimation());
    }
    /// <summary>
    /// WaitForSeconds uses scaled time. It finishes while time still runs, and only then does the
    /// time scale drop to 0.
    /// </summary>
    IEnumerator ShowPausePage(float delay = 0.5f)
    {
        yield return new WaitForSeconds(delay);
        StaticVariables.mGameState = eGameState.Pause;
        obj_Pause.SetActive(true);
        Time.timeScale = 0f;
    }
    /// <summary>
    /// Reverses ShowPausePage, so Pause works again on the next press.
    /// </summary>
    void ClosePausePage(float delay = 0f)
    {
        Time.timeScale = 1f;
        obj_Pause.SetActive(false);
        StaticVariables.mGameState = eGameState.GamePlay;
    }

    /// <summary>
    /// Win page. It hides the driving screen, shows the page and resets the four texts to 0. It
    /// computes the rewards, credits them once, waits 0.1 s and then animates each text from 0 to
    /// its value over 1.5 s.
    /// </summary>
    public IEnumerator ShowLCPage(float delay = 0f)
    {

        yield return new WaitForSeconds(delay);
        StaticVariables.mGameState = eGameState.None;
        obj_InGame.SetActive(false);
        Airtime_val.SetActive(false);
        obj_LC.SetActive(true);
        obj_CoinShop.SetActive(true);
        obj_Free500.SetActive(true);
        SetPlusButtonState(false);

        StartCoroutine(obj_LC.GetComponent<PopUpAnimationHandler>().EntryAnimation(eGameState.LevelWin));
        // Format "00.000": 3.25 s shows as "03.250 sec".
        txt_AirTimeLC.text = "" + i_AirtimeVal.ToString("00.000") + " sec";

        ChangeAirTimeRewards(0);
        ChangeLevelRewards(0);
        ChangeDestructionRewards(0);
        ChangeRewards(0);
        if (StaticVariables.mMode == eMODE.Levels)
        {
            // Outside Levels mode levelRewards is not assigned here and keeps its current field
            // value, which is 0 unless a page set it earlier.
            levelRewards = 720 * StaticVariables.iCurrentLevel;
        }
         destructionRewards = (coiningame.collectedcoinnum*500);
        // Example: level 3 with 2 coins collected gives 720*3 = 2160, plus 2*500 = 1000, plus
        // i_levelScoreArray[2] = 600, for a total of 3760.
        rewards = levelRewards + destructionRewards + i_levelScoreArray[StaticVariables.iCurrentLevel - 1];
        StaticVariables.iTotalCoins += rewards;

        yield return new WaitForSeconds(0.1f);

        // 50 coins per second of airtime, rounded up, as on the failed page. Shown, not credited.
        airtimeRewards = Mathf.CeilToInt(i_AirtimeVal * 50);
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", airtimeRewards, "time", 1.5f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeAirTimeRewards", "onupdatetarget", this.gameObject));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", levelRewards, "time", 1.5f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeLevelRewards", "onupdatetarget", this.gameObject));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", destructionRewards, "time", 1.5f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeDestructionRewards", "onupdatetarget", this.gameObject));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", rewards, "time", 1.5f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeRewards", "onupdatetarget", this.gameObject));
        if (SoundsHandler.Instance)
        {
            SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.LevelComplete);
        }
        // Only in FreeRoam. PlayerPrefs.GetInt gives 0 for a key that is not yet set, so the first
        // positive score counts as a best, is saved and is submitted.
        if (rewards > PlayerPrefs.GetInt("NEWBEST") && StaticVariables.mMode == eMODE.FreeRoam)
        {
            obj_bestScore.SetActive(true);
            PlayerPrefs.SetInt("NEWBEST", rewards);
            ExternalInterfaceHandler.Instance.OnPGSRelatedCalls(eBUTTON_CALL_STATE.SubmitScore, rewards);
        }
        // Unlocks the next level only when the player finishes the highest unlocked level. With 4
        // unlocked, finishing level 4 makes 5, while replaying level 2 changes nothing.
        if (StaticVariables.mMode == eMODE.Levels && StaticVariables.iUnlockLevels < StaticVariables.iTotalLevels && StaticVariables.iCurrentLevel == StaticVariables.iUnlockLevels)
        {
            StaticVariables.iUnlockLevels += 1;
        }
        AdSetupController.instance.RunActions(AdSetupController.PageType.LC, StaticVariables.iCurrentLevel, 0);
    }
    /// <summary>
    /// Shows the doubling popup with the current rewards value.
    /// </summary>
    void showPreLCScoreDouble()
    {
        doubleCoinsTxt.text = " " + rewards;
        preLCScoreDoublePopup.SetActive(true);
    }
    /// <summary>
    /// Credits rewards a second time, so the coins earned from the page add up to double. The
    /// rewards text is animated from rewards to twice rewards while ScoreDoubleAnim counts the
    /// popup's number.
    /// </summary>
    public void doubleMyScoreWithVideo()
    {
        Debug.Log("double watched fully..!");
        animatingScore = rewards;
        StaticVariables.iTotalCoins += rewards;   
        iTween.ValueTo(gameObject, iTween.Hash("from", rewards, "to", rewards * 2, "time", 1.5f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeRewards", "onupdatetarget", gameObject));
        StartCoroutine(ScoreDoubleAnim());
    }
    /// <summary>
    /// Runs once per frame at end of frame. With rewards 3760 the target is 7520, and it takes 76
    /// steps of 50 to pass it, at 7560. The text is then set to exactly 7520, the popup hides 0.1 s
    /// later and the win page opens after 0.3 s.
    /// </summary>
    IEnumerator ScoreDoubleAnim()
    {
        while (true)
        {
            yield return wtend;
            animatingScore += 50;  
                doubleCoinsTxt.text = "" + animatingScore;
            // The stop test compares with the doubled score. isShownDone keeps the LC page from
            // being opened again.
            if (animatingScore >= rewards * 2 && !isShownDone)
            {
                Debug.Log("Exists in this condition ...." + animatingScore + " _" + levelRewards);
                doubleCoinsTxt.text = "" + rewards * 2;
                StopCoroutine(ScoreDoubleAnim());
                Invoke("delayHide", 0.1f);
                StartCoroutine(ShowLCPage(0.3f));
                isShownDone = true;
                Invoke("ShowUR_Admob", 0.6f);
                yield break;
            }
        }
    }
    void delayHide()
    {
        preLCScoreDoublePopup.SetActive(false);
    }
    /// <summary>
    /// Skipping hides the popup at once and opens the win page after 0.3 s.
    /// </summary>
    public void doubleMyScore_Skip()
    {
        preLCScoreDoublePopup.SetActive(false);
        StartCoroutine(ShowLCPage(0.3f));
        isSkippedDouble = true;
        Invoke("ShowUR_Admob", 0.5f);
    }
    void ShowUR_Admob()
    {

    }
    /// <summary>
    /// Starts the pre-fail countdown and hides the driving screen. Update opens the failed page
    /// when the fill completes, unless resumegame clears prelvlfail first.
    /// </summary>
    public void Showprlfpage()
    {
        
        prelvlfail = true;
        obj_PLF.SetActive(true);
        obj_InGame.SetActive(false);
    }
    /// <summary>
    /// Failed page. It has the same layout as the win page, but it pays only a level reward, and
    /// destruction is always 0.
    /// </summary>
    public IEnumerator ShowLFPage(float delay = 0f)
    {
        yield return new WaitForSeconds(delay);
        StaticVariables.mGameState = eGameState.None;
        obj_InGame.SetActive(false);
        Airtime_val.SetActive(false);
        obj_LF.SetActive(true);
        obj_CoinShop.SetActive(true);
        obj_Free500.SetActive(true);
        SetPlusButtonState(false);
        // Hidden here because Retry on the pause page leads to this coroutine.
        obj_Pause.SetActive(false);
        StartCoroutine(obj_LF.GetComponent<PopUpAnimationHandler>().EntryAnimation(eGameState.LevelFailed));
        txt_AirTimeLF.text = "" + i_AirtimeVal.ToString("00.000") + " sec";
        ChangeAirTimeRewards_LF(0);
        ChangeLevelRewards_LF(0);
        ChangeDestructionRewards_LF(0);
        ChangeRewards_LF(0);
        // This is scaled time. Retry on the pause page sets the time scale to 1 before starting
        // this coroutine.
        yield return new WaitForSeconds(0.5f);
        levelRewards = 50;
        if (StaticVariables.mMode == eMODE.Levels)
        {
            // 50*(L-(L-1)/2) equals 25*(L+1) and is rounded up. Level 1 gives 50, level 4 gives
            // 125, and level 9 reaches the 250 cap. Other modes keep 50.
            levelRewards = Mathf.CeilToInt(50f * (StaticVariables.iCurrentLevel - ((StaticVariables.iCurrentLevel - 1f) / 2f)));
        }
        if (levelRewards > 250)
        {
            levelRewards = 250;
        }
        // Shown but not credited, since rewards below adds only the level and destruction parts.
        airtimeRewards = Mathf.CeilToInt(i_AirtimeVal * 50);
        destructionRewards = 0;
        rewards = levelRewards + destructionRewards;
        StaticVariables.iTotalCoins += rewards;
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", airtimeRewards, "time", 1.5f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeAirTimeRewards_LF", "onupdatetarget", this.gameObject));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", levelRewards, "time", 1.5f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeLevelRewards_LF", "onupdatetarget", this.gameObject));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", destructionRewards, "time", 1.5f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeDestructionRewards_LF", "onupdatetarget", this.gameObject));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", rewards, "time", 1.5f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeRewards_LF", "onupdatetarget", this.gameObject));
        if (SoundsHandler.Instance)
        {
            SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.LevelFail);
        }
        AdSetupController.instance.RunActions(AdSetupController.PageType.LF, StaticVariables.iCurrentLevel, 0);
    }
    /// <summary>
    /// Does nothing if no damage image is assigned.
    /// </summary>
    public void UpdateDamageVal(float val)
    {
        if (img_DamageVal != null)
        {
            img_DamageVal.fillAmount = val;
        }
    }
    /// <summary>
    /// Like the other Change methods, this is an iTween onupdate callback found by its name as a
    /// string. Renaming it stops the text from updating, and the compiler gives no error.
    /// </summary>
    void ChangeRewards(int Val)
    {
        txt_Rewards.text = "" + Val;
    }
    void ChangeAirTimeRewards(int Val)
    {
        txt_AirTimeRewards.text = "" + Val;
    }
    void ChangeLevelRewards(int Val)
    {
        txt_LevelsRewards.text = "" + Val;
    }
    void ChangeDestructionRewards(int Val)
    {
        txt_DestructionRewards.text = "" + Val;
    }
    void ChangeRewards_LF(int Val)
    {
        txt_Rewards_LF.text = "" + Val;
    }
    void ChangeAirTimeRewards_LF(int Val)
    {
        txt_AirTimeRewards_LF.text = "" + Val;
    }
    void ChangeLevelRewards_LF(int Val)
    {
        txt_LevelsRewards_LF.text = "" + Val;
    }
    void ChangeDestructionRewards_LF(int Val)
    {
        txt_DestructionRewards_LF.text = "" + Val;
    }
    /// <summary>
    /// Hiding the button allows only one doubling per page. Crediting rewards again makes the total
    /// double, and the text is animated up to twice rewards.
    /// </summary>
    void on2XSuccess()
    {
        _2XButton.SetActive(false);
        StaticVariables.iTotalCoins += rewards;
        iTween.ValueTo(gameObject, iTween.Hash("from", rewards, "to", rewards * 2, "time", 1.5f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeRewards", "onupdatetarget", gameObject));
    }
    /// <summary>
    /// Sets comingFrom to 1 and goes to the upgrade scene through the loading scene.
    /// </summary>
    void OnNextClick()
    {
        StaticVariables.comingFrom = 1;
        StaticVariables.str_SceneToLoad = "F_Upgrade";
        SceneManager.LoadScene("LoadingScene");
    }
    /// <summary>
    /// In Levels mode it goes to the menu with its levels page shown. Other modes load whatever
    /// str_SceneToLoad already holds.
    /// </summary>
    void LoadNextScene()
    {
        if (StaticVariables.mMode == eMODE.Levels)
        {
            StaticVariables.isShowLevelsPage = true;
            StaticVariables.str_SceneToLoad = "F_Menu";
        }
        SceneManager.LoadScene("LoadingScene");
    }
    IEnumerator ShowVehicleSelectionPage(float delay = 0f)
    {
        yield return new WaitForSeconds(delay);

        // The state is set to None after the delay. The page's own state is passed to its entry
        // animation.
        StaticVariables.mGameState = eGameState.None;
        SetPlusButtonState(true);

        obj_VS.SetActive(true);
        obj_CC.SetActive(true);
        StartCoroutine(obj_VS.GetComponent<PopUpAnimationHandler>().EntryAnimation(eGameState.VehicleSelection));
    }

    /// <summary>
    /// The state is set to None before the wait, so buttons are ignored as soon as closing starts.
    /// </summary>
    IEnumerator CloseVehicleSelectionPage(float delay = 0f)
    {
        StaticVariables.mGameState = eGameState.None;
        yield return new WaitForSeconds(delay);
        obj_VS.SetActive(false);
        obj_CC.SetActive(false);
    }

    public void OnTriggerCarEnter(int carNo, GameObject selecVeh)
    {
    }
    /// <summary>
    /// Hides both the locked and the unlocked vehicle panels.
    /// </summary>
    public void OnTriggerCarExit()
    {
        obj_Locked.SetActive(false);
        obj_Unlocked.SetActive(false);
    }
    /// <summary>
    /// A vehicle without _carOpenPos goes straight to GamePlay. Otherwise the player character is
    /// placed at the door, camera preset 3 frames the car, and 0.5 s later the door sequence
    /// starts.
    /// </summary>
    void OnPlayClick()
    {
        obj_SelectedVehicle = InGameCarHandler.instance.GetCharSelected();
        StartCoroutine(CloseVehicleSelectionPage());
        obj_CoinShop.SetActive(false);
        obj_Free500.SetActive(false);
        if (obj_SelectedVehicle.GetComponent<VehicleController>()._carOpenPos == null)
        {
            GamePlay();
        }
        else
        {
            _Player.SetActive(true);
            _Player.transform.position = obj_SelectedVehicle.GetComponent<VehicleController>()._carOpenPos.position;
            _Player.transform.rotation = obj_SelectedVehicle.GetComponent<VehicleController>()._carOpenPos.rotation;
            _camScript.gameObject.SetActive(true);
			_camScript.UpdateCameraDistanceVal(obj_SelectedVehicle.GetComponent<VehicleController>()._cameraVal[3]._fDistance);
			_camScript.UpdateCameraHeightVal(obj_SelectedVehicle.GetComponent<VehicleController>()._cameraVal[3]._fHeight);
            _camScript.ChangeTarget(obj_SelectedVehicle.transform);
            obj_SelectedVehicle.GetComponent<VehicleController>()._carDOOR.SetActive(true);
            Invoke("PlayOpenDoorAnimation", 0.5f);
        }
    }

    /// <summary>
    /// Timeline: the door turns to 45 degrees local Y from 1 s to 2 s, swings back to 0 from 3.5 s,
    /// and GamePlay takes over at 5 s.
    /// </summary>
    void PlayOpenDoorAnimation()
    {
        _Player.GetComponent<Animator>().SetTrigger("EntryCar");
        iTween.RotateTo(obj_SelectedVehicle.GetComponent<VehicleController>()._carDOOR, iTween.Hash("y", 45, "time", 1f, "islocal", true, "delay", 1f, "easetype", iTween.EaseType.linear));
        iTween.RotateTo(obj_SelectedVehicle.GetComponent<VehicleController>()._carDOOR, iTween.Hash("y", 0, "time", 1f, "islocal", true, "delay", 3.5f));
        Invoke("GamePlay", 5f);
    }
    /// <summary>
    /// Enters driving. It sets the GamePlay state, shows the driving screen, hides the player
    /// character, enables the car controller and its control, switches the camera to preset 2 on
    /// the car and hides the door.
    /// </summary>
    void GamePlay()
    {
        obj_SelectedVehicle = InGameCarHandler.instance.GetCharSelected();
        StaticVariables.mGameState = eGameState.GamePlay;
        ShowInGame();
        // Uses Unity's object check, so a player object that was destroyed is skipped.
        if (_Player)
        {
            _Player.SetActive(false);
        }
        if (obj_SelectedVehicle != null)
        {
            obj_SelectedVehicle.GetComponent<RCC_CarControllerV3>().enabled = true;
            obj_SelectedVehicle.GetComponent<RCC_CarControllerV3>().canControl = true;

        }
        _camScript.gameObject.SetActive(true);
        _camScript.UpdateCameraDistanceVal(obj_SelectedVehicle.GetComponent<VehicleController>()._cameraVal[2]._fDistance);
        _camScript.UpdateCameraHeightVal(obj_SelectedVehicle.GetComponent<VehicleController>()._cameraVal[2]._fHeight);
        _camScript.ChangeTarget(obj_SelectedVehicle.transform);

        ExternalInterfaceHandler.Instance.OnAdsRelatedCalls(eADS_STATE.GamePlay, StaticVariables.iCurrentLevel);

        if (obj_SelectedVehicle.GetComponent<VehicleController>()._carDOOR != null)
        {
            obj_SelectedVehicle.GetComponent<VehicleController>()._carDOOR.SetActive(false);
        }
    }
    /// <summary>
    /// Car numbers start at 1: car 3 costs _BuyCost[2] and sets character 2 of the unlock string,
    /// one character per vehicle, to '1'. Without enough coins it calls OnButtonClick("CoinShop"),
    /// which opens the shop only while the state is VehicleSelection.
    /// </summary>
    void OnBuyClick()
    {
        if (StaticVariables.iTotalCoins >= StaticVariables._BuyCost[selectedCarNo - 1])
        {
            StaticVariables.iTotalCoins -= StaticVariables._BuyCost[selectedCarNo - 1];
            char[] unlockArray = StaticVariables.strUnlockedVehicles.ToCharArray();
            unlockArray[selectedCarNo - 1] = '1';
            StaticVariables.strUnlockedVehicles = string.Empty;
            foreach (char ch in unlockArray)
            {
                StaticVariables.strUnlockedVehicles += ch.ToString();
            }
            ExternalInterfaceHandler.Instance.ShowToastMsg("Congratulations !, Selected Vehicle Unlocked..!!");
            Debug.Log(":::" + StaticVariables.strUnlockedVehicles);
            OnTriggerCarEnter(selectedCarNo, obj_SelectedVehicle);
        }
        else
        {
            OnButtonClick("CoinShop");
        }
    }
    /// <summary>
    /// Counts videos for each car under PlayerPrefs key "videoSeen_" plus the car number. If
    /// _VideoCount for the car is 3, the third successful video unlocks it. The counter is never
    /// reset.
    /// </summary>
    void OnVideoSuccess()
    {
        int value = PlayerPrefs.GetInt("videoSeen_" + selectedCarNo) + 1;
        PlayerPrefs.SetInt("videoSeen_" + selectedCarNo, value);
        if (value >= StaticVariables._VideoCount[selectedCarNo - 1])
        {
            char[] unlockArray = StaticVariables.strUnlockedVehicles.ToCharArray();
            unlockArray[selectedCarNo - 1] = '1';
            StaticVariables.strUnlockedVehicles = string.Empty;
            foreach (char ch in unlockArray)
            {
                StaticVariables.strUnlockedVehicles += ch.ToString();
            }
            ExternalInterfaceHandler.Instance.ShowToastMsg("Congratulations !, Selected Vehicle Unlocked..!!");
        }

        OnTriggerCarEnter(selectedCarNo, obj_SelectedVehicle);
    }
    /// <summary>
    /// Always unlocks index 1, the second vehicle, whatever car is selected.
    /// </summary>
    void OnShareSuccess()
    {
        char[] unlockArray = StaticVariables.strUnlockedVehicles.ToCharArray();
        unlockArray[1] = '1';
        StaticVariables.strUnlockedVehicles = string.Empty;
        foreach (char ch in unlockArray)
        {
            StaticVariables.strUnlockedVehicles += ch.ToString();
        }
        ExternalInterfaceHandler.Instance.ShowToastMsg("Congratulations !, Selected Vehicle Unlocked..!!");
        OnTriggerCarEnter(selectedCarNo, obj_SelectedVehicle);
    }
    void ShowInGame()
    {
        obj_InGame.SetActive(true);
    }

    /// <summary>
    /// Refreshes the social buttons before the page appears, so buttons that were already used stay
    /// hidden.
    /// </summary>
    IEnumerator ShowFreeCashPage(float delay = 0f)
    {
        yield return new WaitForSeconds(delay);
        StaticVariables.mGameState = eGameState.None;
        SetPlusButtonState(false);
        SetSocialButtonVisibility();
        obj_FreeCash.SetActive(true);
        StartCoroutine(obj_FreeCash.GetComponent<PopUpAnimationHandler>().EntryAnimation(eGameState.FreeCash));
    }

    IEnumerator CloseFreeCashPage(float delay = 0f)
    {
        yield return new WaitForSeconds(delay);

        StartCoroutine(obj_FreeCash.GetComponent<PopUpAnimationHandler>().ExitAnimation());
    }

    //-------Rate Page STARTED -------//
    IEnumerator ShowRatePage(float delay = 0f)
    {
        // The page text comes from the external handler's pop-up string for Rate.
        yield return new WaitForSeconds(delay);
        StaticVariables.mGameState = eGameState.None;
        obj_Rate.SetActive(true);
        txt_Rate.text = "" + ExternalInterfaceHandler.Instance.getStringForPopUps(eBUTTON_CALL_STATE.Rate);
        StartCoroutine(obj_Rate.GetComponent<PopUpAnimationHandler>().EntryAnimation(eGameState.Rate));
    }

    IEnumerator CloseRatePage(float delay = 0f)
    {
        yield return new WaitForSeconds(delay);

        StartCoroutine(obj_Rate.GetComponent<PopUpAnimationHandler>().ExitAnimation());
    }
    //-------Rate Page ENDED -------//


    //-------Share Page STARTED -------//
    IEnumerator ShowSharePage(float delay = 0f)
    {
        // The page text comes from the external handler's pop-up string for FBShare.
        yield return new WaitForSeconds(delay);
        StaticVariables.mGameState = eGameState.None;

        obj_Share.SetActive(true);
        txt_Share.text = "" + ExternalInterfaceHandler.Instance.getStringForPopUps(eBUTTON_CALL_STATE.FBShare);
        StartCoroutine(obj_Share.GetComponent<PopUpAnimationHandler>().EntryAnimation(eGameState.Share));
    }

    IEnumerator CloseSharePage(float delay = 0f)
    {
        yield return new WaitForSeconds(delay);

        StartCoroutine(obj_Share.GetComponent<PopUpAnimationHandler>().ExitAnimation());
    }
    //-------Share Page ENDED -------//

    public void EnableAirTime()
    {
        // Pulses the airtime badge between scale 1 and 1.1 every 0.25 s until DisableAirTime runs.
        Airtime_val.SetActive(true);
        iTween.ScaleTo(Airtime_val, iTween.Hash("scale", Vector3.one * 1.1f, "time", 0.25f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
    }
    public void DisableAirTime()
    {
        // Removing the iTween component stops the pulse. The badge keeps whatever scale it had at
        // that moment.
        iTween MyTween = Airtime_val.GetComponent<iTween>();
        Destroy(MyTween);
    }
    public void UpdateAirTime(float val)
    {
        // Kept for the result pages. The driving screen shows it with the format "0.000", for
        // example "1.250 sec".
        i_AirtimeVal = val;
        txt_AirTimeVal.text = "" + val.ToString("0.000") + " sec";
    }

    public void UpdateProgressBarOfGas(float val)
    {
        _GasImg.fillAmount = val;
    }

    public void DisableInGameUI()
    {
        obj_InGame.SetActive(false);
    }

    public void ControlsSet()
    {
        // Passes the control setup straight to RCC_MobileButtons.
        script_RCC_Mobile.ControlsSet();
    }
    public void ChangeControls()
    {
        script_RCC_Mobile.ChangeControls();
    }

    public void ChangeImage()
    {
        // The sprite shows the mode that is not current: Steering shows the button sprite, and
        // Button shows the steering sprite.
        switch (StaticVariables.mControlState)
        {
            case eCONTROLS.Steering: mImg_btnControl.sprite = msprite_Button; break;
            case eCONTROLS.Button: mImg_btnControl.sprite = msprite_Steering; break;
        }
    }
    /// <summary>
    /// Hides the help panel that Awake shows on level 1.
    /// </summary>
    public void Close_HelpObj()
    {
        mg_HelpObj.SetActive(false);
    }
    public void Close_TaskObj()
    {
        mg_TaskObj.SetActive(false);
    }
    #endregion
}
