// Stand-in for the haptics device, the analytics and live-ops services, the ad mediation start-up and the shadow renderer.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes
    {
        Success,
        MediumImpact
    }

    public static class MMVibrationManager
    {
        /// <summary>
        /// Only logs the type; the device never vibrates, unlike the library call.
        /// </summary>
        public static void Haptic(HapticTypes type)
        {
            Debug.Log("[haptic] " + type);
        }
    }
}

namespace IgaworksUnityAOS
{
    public static class IgaworksUnityPluginAOS
    {
        public static void InitPlugin()
        {
            Debug.Log("[analytics] plug-in started");
        }

        public static class Common
        {
            public static void setUserId(string userId)
            {
                Debug.Log("[analytics] user " + userId);
            }
        }

        public static class LiveOps
        {
            public static void requestPopupResource()
            {
                Debug.Log("[live-ops] popup resources requested");
            }

            public static void showPopUp(string spaceKey)
            {
                Debug.Log("[live-ops] popup " + spaceKey);
            }
        }

        public static class Adbrix
        {
            public static void purchase(string orderId, string productId, string productName, double price, int quantity, string currency, string category)
            {
                Debug.Log("[analytics] purchase " + productName + " (" + productId + ") " + price.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + currency + " x" + quantity);
            }

            public static void firstTimeExperience(string name)
            {
                Debug.Log("[analytics] first time " + name);
            }

            public static void retention(string name)
            {
                Debug.Log("[analytics] retention " + name);
            }
        }
    }
}

public static class LiveOpsPluginIOS
{
    public static void LiveOpsPopupShowPopups(string spaceKey)
    {
        Debug.Log("[live-ops] popup " + spaceKey);
    }
}

namespace GoogleMobileAds.Api.Mediation.AppLovin
{
    public static class AppLovin
    {
        /// <summary>
        /// Only logs, whereas the real call starts the AppLovin SDK.
        /// </summary>
        public static void Initialize()
        {
            Debug.Log("[ads] AppLovin initialized");
        }
    }
}

public class FS_ShadowSimple : MonoBehaviour
{
    public GameObject lightSource;
}
