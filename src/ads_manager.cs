/*
 * Wraps EasyMobile advertising for the game. A single scene instance registers itself in Awake.
 * Start initializes AppLovin mediation, subscribes to the ad-completion events and shows a bottom
 * banner when ads and banners are both enabled. Before a rewarded ad is shown, its reward type is
 * recorded in a static field, and the completion handler reads it back to grant the reward, such
 * as a revive. The ads flag persists in PlayerPrefs.
 */
using UnityEngine;
using EasyMobile;

public class ads_manager : MonoBehaviour
{

    public static ads_manager instance;

    public bool bl_banner=true;
    public bool bl_ads
    {
        // A missing key defaults to 1, so ads stay on until turned off.
        get { return PlayerPrefs.GetInt("ads", 1) == 1 ? true : false; }
        set
        {
            // Only a real change writes PlayerPrefs. Turning ads off hides the banner, but turning
            // them back on does not show it again.
            if (value != bl_ads)
            {
                PlayerPrefs.SetInt("ads", value ? 1 : 0);
                if (!value) { 
                    if(bl_banner) Advertising.HideBannerAd();
                         }

            }
        }
    }
    /// <summary>
    /// Set by showReward and read by reward when the ad completes, which links each request to its
    /// payout.
    /// </summary>
    public static rewardType lastRewardType;

    

    public enum rewardType
    {
        none,
        revive
    }
    private void Awake()
    {
        instance = this.GetComponent<ads_manager>();
    }
    void Start()
    {
        GoogleMobileAds.Api.Mediation.AppLovin.AppLovin.Initialize();

        Advertising.RewardedAdCompleted += rewardAdmob;
        Advertising.InterstitialAdCompleted += screenComplete;

        if (bl_ads&&bl_banner)
        {
            Advertising.ShowBannerAd(BannerAdPosition.Bottom);
        }
       
    }
    private void OnDisable()
    {
        // Detaches the handlers so the static events stop calling this instance once it is
        // disabled.
        Advertising.RewardedAdCompleted -= rewardAdmob;
        Advertising.InterstitialAdCompleted -= screenComplete;
    }

    #region Rewarded
    private void rewardAdmob(RewardedAdNetwork network, AdLocation location)
    {
        reward();
    }
    void reward()
    {
        // none, or any other type, grants nothing.
        switch (lastRewardType)
        {
            case rewardType.revive: { GameManager.instance.revive(); break; }
            default: { break; }
        }
    }
    #endregion

    #region Interstitial
    private void screenComplete(InterstitialAdNetwork network, AdLocation location)
    {
    }
    #endregion


    public static bool rewardAdsIsReady()
    {
        return Advertising.IsRewardedAdReady();
    }
    public static bool screenAdsIsReady()
    {
        return Advertising.IsInterstitialAdReady();
    }

    public static void showReward(rewardType reward)
    {
        Debug.Log("## showReward() : " + reward);
        lastRewardType = reward;
        Advertising.ShowRewardedAd();
    }
    public void showReward_revive()
    {
        showReward(rewardType.revive);
    }


    public static void showInterstitial()
    {


        // Relies on instance having been set in Awake, and skips the ad when the player has turned
        // ads off.
        if (instance.bl_ads)
        {
            Debug.Log("## showInterstitial()");
            Advertising.ShowInterstitialAd();
        }

    }
    public static void showForcedInterstitial()
    {
        // Ignores the ads flag, unlike showInterstitial.
        Advertising.ShowInterstitialAd();
        Debug.Log("## showInterstitial()");
    }
}
