/*
 * Wraps EasyMobile game services and purchase restoring. Start publishes the instance and
 * subscribes to restore and login events, and restore results show a native alert. The leaderboard
 * and achievement openers call gs_init when services are not yet initialized.
 */
using UnityEngine;
using EasyMobile;

public class service_manager : MonoBehaviour
{
    public static service_manager instance;

    void Awake()
    {
    }

    void Start()
    {
        // instance is only assigned in Start, so it is still null during other scripts' Awake.
        instance = GetComponent<service_manager>();
        InAppPurchasing.RestoreCompleted += InAppPurchasing_RestoreCompleted;
        InAppPurchasing.RestoreFailed += InAppPurchasing_RestoreFailed;

        GameServices.UserLoginSucceeded += inited_handler;
    }

    void OnDisable()
    {
        InAppPurchasing.RestoreCompleted -= InAppPurchasing_RestoreCompleted;
        InAppPurchasing.RestoreFailed -= InAppPurchasing_RestoreFailed;
        GameServices.UserLoginSucceeded -= inited_handler;
    }
    

    void InAppPurchasing_RestoreCompleted()
    {
        Debug.Log("restore complete");

        NativeUI.Alert("Success", "Restore Success");
    }

    void InAppPurchasing_RestoreFailed()
    {
        Debug.Log("restore fail");
        NativeUI.Alert("Fail", "Restore Fail");
    }

    public void gs_init()
    {
        // Without internet reachability, shows a localized network-error popup instead of starting
        // initialization.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        pop_message.instance.open(localStr.getStr("error_network"));
        else
        GameServices.Init();
    }

    public bool gs_isInited()
    {
        return GameServices.IsInitialized();
    }

    // Sign in Script
    public void inited_handler()
    {
    }

    public void reportScore_clear()
    {
        if(!gs_isInited())
        return;

        // Reports bestStage minus 1 to "clear", so a best stage of 5 reports 4, and reports
        // totalScore to "score". The null callbacks mean the results are not observed.
        long stage = GameManager.instance.bestStage - 1;
        GameServices.ReportScore(stage, "clear", null);

        long score = GameManager.instance.totalScore;
        GameServices.ReportScore(score, "score", null);

    }

    void cb_reportScore(bool bl)
    {
        if(bl)
            Debug.Log("## leaderboard report score success");
        else
            Debug.Log("## leaderboard report score fail");
    }

    public void open_leaderboard_total()
    {
        if(!gs_isInited())
            gs_init();

        // gs_init only starts initialization, and this call follows it in the same frame.
        GameServices.ShowLeaderboardUI();
    }

    public void open_leaderboard_basic()
    {
        if(!gs_isInited())
            gs_init();

        GameServices.ShowLeaderboardUI("score");
    }

    public void open_native_leaderboard()
    {
        if(!gs_isInited())
            gs_init();

        GameServices.ShowLeaderboardUI();
    }

    public void open_native_achievement()
    {
        if(!gs_isInited())
            gs_init();

        GameServices.ShowAchievementsUI();
    }

    public void restorePurchases()
    {
        InAppPurchasing.RestorePurchases();
    }
}
