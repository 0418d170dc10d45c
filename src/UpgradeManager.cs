/*
 * Runs the vehicle upgrade screen and switches between three pages: upgrade, store and level
 * selection. Call_Page tweens one page in and the others out. Vehicle browsing changes
 * mi_VehicleID, and DisplayVehicle sets the class buttons and arrows, then schedules Set_Details
 * 0.25 s later. Set_Details shows the chosen model and, from that vehicle's character in
 * StaticVariables.strUnlockedVehicles, either a Play button or a Buy button with a computed price.
 * Buying spends coins or falls back to an in-app purchase through AdSetupController, whose results
 * come back to InappCallBack. All lasting state, such as coins, the unlock string and the current
 * car, lives in StaticVariables.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UpgradeManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so other scripts should reach it only from Start onward.
    /// </summary>
    public static UpgradeManager _instance;
    /// <summary>
    /// The page currently shown; Call_Page is the only code here that changes it.
    /// </summary>
    public enum e_PageState { None,Upgrade, Store,LevelSelection }

    public GameObject Cam1, Cam2;
    public Transform rotatecam;
    /// <summary>
    /// Set to true whenever the Upgrade page is shown; the level-selection back button reads it to
    /// decide which page to return to.
    /// </summary>
    bool  upgrade;
    public e_PageState m_PageState;

    [Header("UI Objs")]
    public Text Text_TotalCoins;
    public GameObject mg_Btns, mg_Upgrade,mg_Store,mg_Levelselect;

    [Header("Upgrade Details")]
    public GameObject mg_VehicleObj;
    /// <summary>
    /// Used both as an index into mg_Vehicles and as a character index into
    /// StaticVariables.strUnlockedVehicles. Browsing keeps it within 0..44.
    /// </summary>
    public int mi_VehicleID;
    public GameObject[] mg_Vehicles;
    /// <summary>
    /// Price of the vehicle on display, written by Set_Details and read by PurchaseCheck, so it
    /// reflects the last vehicle Set_Details handled.
    /// </summary>
    public int mi_VehicleCost;
    public GameObject mg_BtnNext, mg_BtnPrev;
    /// <summary>
    /// One button per price class: D for ids 0–9, C for 10–19, B for 20–29, A for 30–39 and S for
    /// 40–44.
    /// </summary>
    public Button mg_btndclas, mg_btncclas, mg_btnbclas, mg_btnaclas, mg_btnsclas;
    public GameObject mg_BtnFB, mg_BtnBuy, mg_BtnPlay, mg_BtnSkip;
    public Text Text_VehicleCost;
    /// <summary>
    /// Static, so these counters keep their values across scene loads for as long as the app runs.
    /// </summary>
    public static int _iVehiclecount =0;
    public static int _iLevelscount =0;


    [Header(" InApp Texts")]
    public Text[] Text_InappText;
    /// <summary>
    /// Running sum of every price Set_Details has computed; it is only printed.
    /// </summary>
    int dummycoast;

    [Header("Extra Popups")]
    public GameObject mg_UAVehicles;
    public GameObject mg_UALevels;



    /// <summary>
    /// Registers the singleton before any Start runs, so LevelSelectionHandler and others can call
    /// into this screen early.
    /// </summary>
    void Awake() {
        _instance = this;
    }

	/// <summary>
	/// Starts on the main camera and the Upgrade page, then restores the last chosen car from
	/// StaticVariables.sv_icurrentCar. Set_Details runs right away here as well as through the
	/// delayed call from DisplayVehicle, so the first vehicle appears without waiting.
	/// </summary>
	void Start () {
        Cam2.SetActive(true);
        Cam1.SetActive(false);
        mg_BtnSkip.SetActive(false);
        mg_Upgrade.SetActive(true);
        Update_CoinsText();
        mi_VehicleID = StaticVariables.sv_icurrentCar;
        Debug.Log("---- Selected Vehicle:::: " + mi_VehicleID);
        AdSetupController.instance.RunActions(AdSetupController.PageType.Upgrade, 0, 0);
        Call_Page(e_PageState.Upgrade);
        Set_Details();
        // Counts visits while the unlock string differs from the reference string, wrapping back
        // to 0 on the 45th increment.
        if (StaticVariables.strUnlockedVehicles != StaticVariables.strUnlockedVehiclesRef) {
            _iVehiclecount++;
            if (_iVehiclecount == 45) {
                _iVehiclecount =0;
            }
        }


        // Applies the saved sound setting as the global listener volume.
        AudioListener.volume = StaticVariables.iSoundStatus;
        SoundsHandler.Instance.OnChangeBGSound(eBGSoundSource.Upgrade);

        for (int i = 0; i < Text_InappText.Length; i++) {
        }
        ExternalInterfaceHandler.Instance.OnAdsRelatedCalls(eADS_STATE.GamePlay, StaticVariables.iCurrentLevel);

    }

    /// <summary>
    /// Switches back from Cam1 to Cam2 and hides the skip button; skipcarcam is the public entry
    /// point for this.
    /// </summary>
    void Activemaincam() {
        Cam1.SetActive(false);
        Cam2.SetActive(true);
        mg_Upgrade.SetActive(true);

        mg_BtnSkip.SetActive(false);
    }


    public void skipcarcam() {
        Activemaincam();

    }

   

    void Call_AD() {
        Debug.LogError("call ad");
        ExternalInterfaceHandler.Instance.OnAdsRelatedCalls(eADS_STATE.Upgrades, StaticVariables.iCurrentLevel);

    }


    /// <summary>
    /// Stores the new state, then tweens the chosen page in and the others out through each
    /// object's PageAnimHandler. The 3D vehicle object and the class buttons are visible only on
    /// the Upgrade page.
    /// </summary>
    void Call_Page(e_PageState mstate) {
        m_PageState = mstate;
        switch (mstate) {
            case e_PageState.Upgrade:
                mg_VehicleObj.SetActive(true);
                // DisplayVehicle refreshes the class buttons and arrows for the current
                // mi_VehicleID and schedules Set_Details.
                DisplayVehicle();
                mg_Upgrade.GetComponent<PageAnimHandler>().Call_TweenIn();
                mg_Btns.GetComponent<PageAnimHandler>().Call_TweenIn();
                mg_Levelselect.GetComponent<PageAnimHandler>().Call_TweenOut();
                mg_Store.GetComponent<PageAnimHandler>().Call_TweenOut();
                //clases
                mg_btndclas.gameObject.SetActive(true);
                mg_btncclas.gameObject.SetActive(true);
                mg_btnbclas.gameObject.SetActive(true);
                mg_btnaclas.gameObject.SetActive(true);
                mg_btnsclas.gameObject.SetActive(true);
                upgrade = true;
                break;
            case e_PageState.Store:
                mg_VehicleObj.SetActive(false);
                mg_Upgrade.GetComponent<PageAnimHandler>().Call_TweenOut();
                mg_Btns.GetComponent<PageAnimHandler>().Call_TweenOut();
                mg_Levelselect.GetComponent<PageAnimHandler>().Call_TweenOut();
                mg_Store.GetComponent<PageAnimHandler>().Call_TweenIn();
                //clases
                mg_btndclas.gameObject.SetActive(false);
                mg_btncclas.gameObject.SetActive(false);
                mg_btnbclas.gameObject.SetActive(false);
                mg_btnaclas.gameObject.SetActive(false);
                mg_btnsclas.gameObject.SetActive(false);
                break;
            case e_PageState.LevelSelection:
                // Counts level-selection visits only while some levels are still locked.
                if (StaticVariables.iUnlockLevels != StaticVariables.iTotalLevels) {
                    _iLevelscount++;
                    if (_iLevelscount == 15) {
                    }
                }
                mg_VehicleObj.SetActive(false);
                mg_Levelselect.GetComponent<PageAnimHandler>().Call_TweenIn();
                mg_Upgrade.GetComponent<PageAnimHandler>().Call_TweenOut();
                mg_Btns.GetComponent<PageAnimHandler>().Call_TweenOut();
                mg_Store.GetComponent<PageAnimHandler>().Call_TweenOut();
                mg_btndclas.gameObject.SetActive(false);
                mg_btncclas.gameObject.SetActive(false);
                mg_btnbclas.gameObject.SetActive(false);
                mg_btnaclas.gameObject.SetActive(false);
                mg_btnsclas.gameObject.SetActive(false);
                break;                

        }
    }

    void Update_CoinsText() {
        Text_TotalCoins.text = string.Empty + StaticVariables.iTotalCoins;
    }

    /// <summary>
    /// Handles every button on the screen, with the button identified by the string passed from its
    /// UI event; an unmatched string does nothing except play the click sound.
    /// </summary>
    public void OnBtnClick(string _str) {
        if (SoundsHandler.Instance) {
            SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.Button);
        }
        Debug.Log("---- Sound");
        switch (_str) {            
            case "Btn_Play":
                // In free mode the level-selection page is skipped: the chosen car is saved and
                // the free-roam scene loads through LoadingScene.
                if (MenuHandler.freemode == true) {
                   
                    StaticVariables.sv_icurrentCar = mi_VehicleID;
                    StaticVariables.str_SceneToLoad = "Free_Game";
                    SceneManager.LoadScene("LoadingScene");
                }
                else {
                    Call_Page(e_PageState.LevelSelection);
                    AdSetupController.instance.RunActions(AdSetupController.PageType.LvlSelection, 0, 0);
                    // Saves the choice so the level the player picks next uses this car.
                    StaticVariables.sv_icurrentCar = mi_VehicleID;
                    Debug.Log("---- Play ");
                }
                break;
            case "Btn_Freerome":
                // Free roam is unlocked when the PlayerPrefs key "freemode" holds the string
                // "true"; otherwise item 1 is offered for purchase.
                if (PlayerPrefs.GetString("freemode") == "true") {
                    MenuHandler.freemode = true;
                    StaticVariables.str_SceneToLoad = "Free_Game";
                    SceneManager.LoadScene("LoadingScene");
                }else {
                    AdSetupController.instance.BuyItem(1, true, null);
                    print("Unlock Freeroam");
                }
                break;
            case "Btn_Store":
                Call_Page(e_PageState.Store);
                Debug.Log("---- Play ");
                break;
            case "Btn_UpBack":
                mg_VehicleObj.SetActive(false);
                StaticVariables.str_SceneToLoad = "F_Menu";
                SceneManager.LoadScene("LoadingScene");                
                break;
            case "Bnt_Buy":
                PurchaseCheck();
                break;
            case "Btn_FBShare":

             
                // The share result comes back through InappCallBack. Separately, OnShareSuccess is
                // also scheduled 1 s later.
                ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.FBShare, InappCallBack);
                Invoke("OnShareSuccess", 1.0f);
                break;
            case "Btn_DClass":
                // Each class button jumps to the first id of its class (0, 10, 20, 30, 40) and
                // disables its own button to mark it as selected.
                mi_VehicleID = 0;
                DClasscars();
                DisplayVehicle();
                break;
            case "Btn_CClass":
                mi_VehicleID = 10;
                CClasscars();
                DisplayVehicle();
                break;
            case "Btn_BClass":
                mi_VehicleID = 20;
                BClasscars();
                DisplayVehicle();
                break;
            case "Btn_AClass":
                mi_VehicleID = 30;
                AClasscars();
                DisplayVehicle();
                break;
            case "Btn_SClass":
                mi_VehicleID = 40;
                SClasscars();
                DisplayVehicle();
                break;
           case "Btn_NextUpgrade":
                // Stops at id 44, the last one DisplayVehicle maps to a class.
                if(mi_VehicleID < 44) {
                    mi_VehicleID++;
                    DisplayVehicle();
                }
                break;
            case "Btn_PrevUpgrade":
                if (mi_VehicleID != 0) {
                    mi_VehicleID--;
                    DisplayVehicle();
                }
                break;
            case "Btn_MG":
                ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.MoreGames, null);
                break;
            case "Btn_LSBack":
                print("upgrade" + upgrade);
                // Returns to the Upgrade page when the flag is set; otherwise it stays on level
                // selection. Either way the matching ad action runs first.
                if (upgrade) {
                    AdSetupController.instance.RunActions(AdSetupController.PageType.Upgrade, 0, 0);
                    Call_Page(e_PageState.Upgrade);
                }
                else {
                    AdSetupController.instance.RunActions(AdSetupController.PageType.LvlSelection, 0, 0);
                    Call_Page(e_PageState.LevelSelection);
                }
                break;
            case "Btn_fromls":
                AdSetupController.instance.RunActions(AdSetupController.PageType.Upgrade, 0, 0);
                Call_Page(e_PageState.Upgrade);
                break;
            case "Btn_UnlockAllLevels":
                // Item 0 with true unlocks all levels, 1 unlocks all upgrades and 2 unlocks
                // everything; item 0 with false is the coin pack.
                AdSetupController.instance.BuyItem(0, true, null);
                break;
            case "Btn_UnlockAllUpgrades":
                AdSetupController.instance.BuyItem(1, true, null);
                break;
            case "Btn_UnlockAll":
                AdSetupController.instance.BuyItem(2, true, null);
                break;
            case "Btn_Coins":
                AdSetupController.instance.BuyItem(0, false, null);
                break;
            case "Btn_CloseUnlockVehicles":
                Call_UnlockAllVehiclesPage( false);
                break;
            case "Btn_CloseUnlockLevels":
                Call_UnlockAllLevelsPage(false);
                break;
        }
    }

    /// <summary>
    /// Each of the five class helpers disables exactly one class button and enables the other four,
    /// so the current class appears pressed.
    /// </summary>
    void DClasscars() {
        mg_btndclas.interactable = false;
        mg_btncclas.interactable = true;
        mg_btnbclas.interactable = true;
        mg_btnaclas.interactable = true;
        mg_btnsclas.interactable = true;
    }
    void CClasscars() {
        mg_btndclas.interactable = true;
        mg_btncclas.interactable = false;
        mg_btnbclas.interactable = true;
        mg_btnaclas.interactable = true;
        mg_btnsclas.interactable = true;
    }
    void BClasscars() {
        mg_btndclas.interactable = true;
        mg_btncclas.interactable = true;
        mg_btnbclas.interactable = false;
        mg_btnaclas.interactable = true;
        mg_btnsclas.interactable = true;
    }
    void AClasscars() {
        mg_btndclas.interactable = true;
        mg_btncclas.interactable = true;
        mg_btnbclas.interactable = true;
        mg_btnaclas.interactable = false;
        mg_btnsclas.interactable = true;
    }
    void SClasscars() {
        mg_btndclas.interactable = true;
        mg_btncclas.interactable = true;
        mg_btnbclas.interactable = true;
        mg_btnaclas.interactable = true;
        mg_btnsclas.interactable = false;
    }
    void DisplayVehicle() {
        // Tweens the action buttons out now; Set_Details tweens them back in after the 0.25 s
        // delay, so they refresh while hidden.
        mg_Btns.GetComponent<PageAnimHandler>().Call_TweenOut();        

        // The ranges don't overlap, so at most one helper runs. An id outside 0..44 leaves the
        // class buttons as they were.
        if (mi_VehicleID <= 9) {
            DClasscars();
        }
        if (mi_VehicleID >= 10 && mi_VehicleID <= 19) {
            CClasscars();
        }
        if (mi_VehicleID >= 20 && mi_VehicleID <= 29) {
            BClasscars();
        }
        if (mi_VehicleID >= 30 && mi_VehicleID <= 39) {
            AClasscars();
        }
        if (mi_VehicleID >= 40 && mi_VehicleID <= 44) {
            SClasscars();
        }

        // Next is hidden at the last id (44) and Prev at the first (0), matching the bounds
        // checked in OnBtnClick.
        if (mi_VehicleID < 44) {
            mg_BtnNext.SetActive(true);
        }
        else {
            mg_BtnNext.SetActive(false);
        }

        if (mi_VehicleID < 1) {
            mg_BtnPrev.SetActive(false);
        }
        else {
            mg_BtnPrev.SetActive(true);
        }

        Invoke("Set_Details", 0.25f);
    }

    /// <summary>
    /// Shows only the selected model, resets the preview rotation, then picks the buttons from the
    /// vehicle's unlock character. mi_VehicleID must be a valid index into both mg_Vehicles and the
    /// unlock string.
    /// </summary>
    void Set_Details() {
        for (int i = 0; i < mg_Vehicles.Length; i++) {
            mg_Vehicles[i].SetActive(false);
        }
        mg_Vehicles[mi_VehicleID].SetActive(true);
        // Resets the preview pivot to -27 degrees around Y each time a vehicle is shown.
        rotatecam.transform.localRotation = Quaternion.Euler(0, -27 , 0);

        char[] c_VehiclesSplit = StaticVariables.strUnlockedVehicles.ToCharArray();
        // A '1' at the vehicle's index means owned, so only Play is shown; any other character
        // means locked.
        if (c_VehiclesSplit[mi_VehicleID] == '1') {            
            mg_BtnPlay.SetActive(true);
            mg_BtnBuy.SetActive(false);
            mg_BtnFB.SetActive(false);
        }
        else {
            if (mi_VehicleID <= 9) {
                mi_VehicleCost = 3600;
            }
            else if (mi_VehicleID >= 10 && mi_VehicleID <= 19) {
                mi_VehicleCost = 6300;
            }
            else if (mi_VehicleID >= 20 && mi_VehicleID <= 29) {
                mi_VehicleCost = 7200;
            }
            else if (mi_VehicleID >= 30 && mi_VehicleID <= 39) {
                mi_VehicleCost = 8100;
            }
            else if (mi_VehicleID >= 40 && mi_VehicleID <= 44) {
                mi_VehicleCost = 9000;
            }
            // The class price is multiplied by the id; for example, id 25 falls in 20–29, so the
            // price is 7200 × 25 = 180000.
            mi_VehicleCost = mi_VehicleCost * mi_VehicleID;
            dummycoast += mi_VehicleCost;
            print(dummycoast + "dummycoast");
            Text_VehicleCost.text = string.Empty + mi_VehicleCost.ToString();
            mg_BtnPlay.SetActive(false);
            mg_BtnBuy.SetActive(true);
            mg_BtnFB.SetActive(false);

        }
        mg_Btns.GetComponent<PageAnimHandler>().Call_TweenIn();
        // Lets the level-selection page update its buttons after the unlock state may have
        // changed.
        LevelSelectionHandler._instance.Check_BtnVis();
    }


    void PurchaseCheck() {
        // Compares the price Set_Details last computed against the coin total; paying exactly the
        // total leaves 0 coins.
        if (mi_VehicleCost <= StaticVariables.iTotalCoins) {
            Debug.Log("---- Purchase  Success");
            StaticVariables.iTotalCoins = StaticVariables.iTotalCoins - mi_VehicleCost;
            Update_CoinsText();
            char[] c_VehiclesSplit = StaticVariables.strUnlockedVehicles.ToCharArray();
            // Marks the vehicle as owned, then rebuilds the unlock string one character at a time
            // from the edited array.
            c_VehiclesSplit[mi_VehicleID] = '1';

            StaticVariables.strUnlockedVehicles = string.Empty;
            foreach (char word in c_VehiclesSplit) {
                StaticVariables.strUnlockedVehicles = StaticVariables.strUnlockedVehicles + word.ToString();
            }
            ExternalInterfaceHandler.Instance.ShowToastMsg("Congratulations !, Selected Vehicle Unlocked..!!");
            // Running Set_Details again swaps the Buy button for Play now that the vehicle is
            // owned.
            Set_Details();
        }
        else {
            Debug.Log("----  Call Inapp Purchase");
            // Without enough coins, the player is offered item 1, the same purchase as the
            // unlock-all-upgrades button.
            AdSetupController.instance.BuyItem(1, true, null);
        }
    }

    /// <summary>
    /// Receives results from external calls. CoinPack1 has no effect here, and unlisted states are
    /// ignored.
    /// </summary>
    public void InappCallBack(eBUTTON_CALL_STATE mState) {
        switch (mState) {
            case eBUTTON_CALL_STATE.FBShare:
                OnShareSuccess();
                break;
            case eBUTTON_CALL_STATE.UnlockAllUpgrades:
                UnlockAllUpgrades();
                LevelSelectionHandler._instance.Check_BtnVis();
                break;
            case eBUTTON_CALL_STATE.UnlockAllLevels:
                LevelSelectionHandler._instance.Unlock_AllLevels();
                break;
            case eBUTTON_CALL_STATE.UnlockAllLevelsAndUpgrades:
                LevelSelectionHandler._instance.Unlock_AllLevels();
                UnlockAllUpgrades();
                LevelSelectionHandler._instance.Check_BtnVis();
                break;
            case eBUTTON_CALL_STATE.CoinPack1:
                break;
        }
    }

    /// <summary>
    /// Share reward: always unlocks the vehicle at index 1, whichever vehicle is on display, then
    /// refreshes the view.
    /// </summary>
    void OnShareSuccess() {
        char[] c_VehiclesSplit = StaticVariables.strUnlockedVehicles.ToCharArray();
        c_VehiclesSplit[1] = '1';
        StaticVariables.strUnlockedVehicles = string.Empty;
        foreach (char word in c_VehiclesSplit) {
            StaticVariables.strUnlockedVehicles = StaticVariables.strUnlockedVehicles + word.ToString();
        }
        ExternalInterfaceHandler.Instance.ShowToastMsg("Congratulations !, Selected Vehicle Unlocked..!!");
        Set_Details();
    }

    public void UnlockAllUpgrades() {
        // Replaces the unlock string with the reference string, the same value Start compares
        // against.
        StaticVariables.strUnlockedVehicles = StaticVariables.strUnlockedVehiclesRef;
        ExternalInterfaceHandler.Instance.ShowToastMsg("Congratulations !, All Vehicels Unlocked Successfully..!!");
        LevelSelectionHandler._instance.Check_BtnVis();
        Set_Details();
    }
    /// <summary>
    /// Shows or hides the unlock-all-vehicles popup; the close button passes false.
    /// </summary>
    public void Call_UnlockAllVehiclesPage( bool _status) {
        mg_UAVehicles.SetActive(_status);
    }

    public void Call_UnlockAllLevelsPage(bool _status) {
        mg_UALevels.SetActive(_status);
    }
}
