// Stand-in for the ad and store plug-in. No ad network or store is reached: ads are logged, a
// reward video plays to its end, and the store answers unpaid, so nothing is granted. Only a
// test's own call may set mPaidForTests, which makes the store answer paid.
using UnityEngine;

public class AdSetupController : MonoBehaviour
{
    public enum PageType { InGame, Upgrade, LvlSelection, LC, LF }

    public static AdSetupController instance;
    internal static bool mPaidForTests;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
    }

    public void RunActions(PageType page, int level, int extra)
    {
        Debug.Log("[ads] " + page + " page, level " + level);
    }

    public void ShowRewardVideoWithCallback(System.Action<bool> callback)
    {
        Debug.Log("[ads] reward video watched to its end");
        callback(true);
    }

    /// <summary>Item 0 is all levels (or, consumable, a coin pack), 1 all vehicles and free roam, 2 both.</summary>
    public void BuyItem(int item, bool nonConsumable, System.Action<bool> callback = null)
    {
        if (!mPaidForTests)
        {
            ExternalInterfaceHandler.Instance.ShowToastMsg("Purchase not completed.");
            return;
        }
        eBUTTON_CALL_STATE bought = !nonConsumable ? eBUTTON_CALL_STATE.CoinPack1
            : item == 0 ? eBUTTON_CALL_STATE.UnlockAllLevels : item == 1 ? eBUTTON_CALL_STATE.UnlockAllUpgrades : eBUTTON_CALL_STATE.UnlockAllLevelsAndUpgrades;
        if (bought == eBUTTON_CALL_STATE.CoinPack1)
            StaticVariables.iTotalCoins += StaticVariables._ShopCoin1;
        if (bought == eBUTTON_CALL_STATE.UnlockAllLevels || bought == eBUTTON_CALL_STATE.UnlockAllLevelsAndUpgrades)
            StaticVariables.iUnlockLevels = StaticVariables.iTotalLevels;
        if (bought == eBUTTON_CALL_STATE.UnlockAllUpgrades || bought == eBUTTON_CALL_STATE.UnlockAllLevelsAndUpgrades)
        {
            StaticVariables.strUnlockedVehicles = StaticVariables.strUnlockedVehiclesRef;
            PlayerPrefs.SetString("freemode", "true");
        }
        // The garage refreshes its vehicle and level buttons from the store's result.
        if (UpgradeManager._instance)
            UpgradeManager._instance.InappCallBack(bought);
        callback?.Invoke(true);
    }
}
