/*
 * Wraps the IgaworksUnityAOS plugin. Start initializes it one frame after scene start, sets the
 * device's unique identifier as the user id, and requests and shows the "noticebanner" popup.
 * Static helpers forward purchase, first-time-experience and retention events to its Adbrix API,
 * logging the latter two.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class renveria_igaworks : MonoBehaviour
{

    IEnumerator Start()
    {
        yield return null;

        IgaworksUnityAOS.IgaworksUnityPluginAOS.InitPlugin();
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.setUserId(SystemInfo.deviceUniqueIdentifier);
        IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.requestPopupResource();

        IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.showPopUp("noticebanner");

    }

    void LiveOpsPluginIOS_liveOpsPopupGetPopupsResponded()
    {
        // Shows the same "noticebanner" popup through the iOS LiveOps plugin.
        LiveOpsPluginIOS.LiveOpsPopupShowPopups("noticebanner");
    }

    public static void adbrixPurchase(string orderId, string productId, string productName, double price, int quantity, string currency, string category)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.purchase(orderId, productId, productName, price, quantity, currency, category);
    }
    
    public static void firstTimeExperience(string code)
    {
        Debug.Log("## firstTimeExperience : " + code);
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(code);
    }

    public static void retention(string code)
    {
        Debug.Log("## retention : " + code);
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(code);
    }

}
