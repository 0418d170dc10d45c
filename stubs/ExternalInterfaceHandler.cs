// Stand-in for the phone's native bridge. No store, ad network, social network or browser is
// reached: store actions answer unpaid as AdSetupController does, videos play to their end, and
// shares, rates and the rest are logged as done.
using System.Collections.Generic;
using UnityEngine;

public class ExternalInterfaceHandler : MonoBehaviour
{
    public delegate void ExternalInterfaceCallBack(eBUTTON_CALL_STATE state);

    public static ExternalInterfaceHandler Instance;
    List<eBUTTON_CALL_STATE> mDone = new List<eBUTTON_CALL_STATE>();

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
    }

    public void OnExternalCallFromGame(eBUTTON_CALL_STATE state, ExternalInterfaceCallBack callback)
    {
        if (state == eBUTTON_CALL_STATE.Discount || (state >= eBUTTON_CALL_STATE.CoinPack1 && state <= eBUTTON_CALL_STATE.CoinPack10)
            || (state >= eBUTTON_CALL_STATE.NoAds && state <= eBUTTON_CALL_STATE.UnlockAllLevelsAndUpgrades)
            || (state >= eBUTTON_CALL_STATE.Unlock_SP1 && state <= eBUTTON_CALL_STATE.Unlock_SP4))
        {
            if (!AdSetupController.mPaidForTests)
            {
                ShowToastMsg("Purchase not completed.");
                return;
            }
        }
        else if (state >= eBUTTON_CALL_STATE.RewardVideoAds && state <= eBUTTON_CALL_STATE.ShopVideoAds)
        {
            Debug.Log("[ads] video watched to its end: " + state);
            // The Free500 button's video gives the 500 coins that it names.
            if (state == eBUTTON_CALL_STATE.CoinVideoAds)
                StaticVariables.iTotalCoins += 500;
        }
        else
        {
            Debug.Log("[phone] done: " + state);
            mDone.Add(state);
        }
        callback?.Invoke(state);
    }

    public bool getSocialButtonStatus(eBUTTON_CALL_STATE state) { return mDone.Contains(state); }

    public void OnAdsRelatedCalls(eADS_STATE state, int level) { Debug.Log("[ads] " + state + ", level " + level); }

    public void OnPGSRelatedCalls(eBUTTON_CALL_STATE state, int value) { Debug.Log("[games service] " + state + " " + value); }

    public void ShowToastMsg(string message) { Debug.Log("[toast] " + message); }

    public string getStringForPopUps(eBUTTON_CALL_STATE state)
    {
        return state == eBUTTON_CALL_STATE.Rate ? "Enjoying the ride? Rate us!" : "Share the game with your friends!";
    }
}
