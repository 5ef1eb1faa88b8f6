/*
 * Shows one of three child objects for a rewarded-ad button, based on a state recomputed every
 * frame. The state is ready when ads are disabled and freeIfPurchaseNoAds is set, or when a
 * rewarded ad is ready. It is noWifi without internet reachability, and loading otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class rewardIsReadyChecker : MonoBehaviour
{
    public Button bt;

    public GameObject normal;
    public GameObject loading;
    public GameObject wifi;
    public bool freeIfPurchaseNoAds;

    public enum state
    {
        idle,
        noWifi,
        ready,
        loading
    }
    state _st;

    state st
    {
        get
        {
            return _st;
        }

        set
        {
            // Objects are toggled only when the state changes, so setting the same state every
            // frame costs nothing. idle has no case and leaves the objects as they are.
            if (value != _st)
            {
                _st = value;
                switch (value)
                {
                    case (state.loading):
                        wifi.SetActive(false);
                        loading.SetActive(true);
                        normal.SetActive(false);
                        break;
                    case (state.noWifi):
                        wifi.SetActive(true);
                        loading.SetActive(false);
                        normal.SetActive(false);
                        break;
                    case (state.ready):
                        wifi.SetActive(false);
                        loading.SetActive(false);
                        normal.SetActive(true);
                        break;
                }
            }
        }
    }

    void Update()
    {
        // This check runs first, so after an ad-free purchase the button shows as ready even while
        // offline.
        if (freeIfPurchaseNoAds && !ads_manager.instance.bl_ads)
        {
            st = state.ready;
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            st = state.noWifi;
            return;
        }else{
            if (ads_manager.rewardAdsIsReady())
            {
                st = state.ready;
                return;
            }else{
                st = state.loading;
                return;
            }
        }
    }
}
