// Stand-in for the EasyMobile plug-in's ad, in-app purchase, game-service and native-UI services; no network or store is reached.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

namespace EasyMobile
{
    public enum BannerAdPosition
    {
        Bottom
    }

    public enum RewardedAdNetwork
    {
        None
    }

    public enum InterstitialAdNetwork
    {
        None
    }

    public class AdLocation
    {
        public static AdLocation Default = new AdLocation();
    }

    public static class Advertising
    {
        public static event Action<RewardedAdNetwork, AdLocation> RewardedAdCompleted;
        public static event Action<InterstitialAdNetwork, AdLocation> InterstitialAdCompleted;
        static int rewardedLoaded, interstitialLoaded;

        internal static void load()
        {
            bool online = Application.internetReachability != NetworkReachability.NotReachable;
            rewardedLoaded = online ? rewardedLoaded + 1 : 0;
            interstitialLoaded = online ? interstitialLoaded + 1 : 0;
        }

        public static void ShowBannerAd(BannerAdPosition position)
        {
            Debug.Log("[ads] banner shown at " + position);
        }

        public static void HideBannerAd()
        {
            Debug.Log("[ads] banner hidden");
        }

        public static bool IsRewardedAdReady()
        {
            // Ready here only after load has run 50 times while online, and any offline call
            // resets the count; the plug-in instead asks the ad network whether an ad has loaded.
            return rewardedLoaded >= 50;
        }

        public static bool IsInterstitialAdReady()
        {
            return interstitialLoaded >= 50;
        }

        public static void ShowInterstitialAd()
        {
            if (!IsInterstitialAdReady())
            {
                Debug.Log("[ads] no interstitial was ready");
                return;
            }
            interstitialLoaded = 0;
            Debug.Log("[ads] interstitial shown");
            InterstitialAdCompleted?.Invoke(InterstitialAdNetwork.None, AdLocation.Default);
        }

        public static void ShowRewardedAd()
        {
            if (!IsRewardedAdReady())
            {
                Debug.Log("[ads] no rewarded ad was ready");
                return;
            }
            // Completes at once: the count is reset and RewardedAdCompleted is raised before
            // returning, unlike the plug-in, where the event follows the user watching the ad.
            rewardedLoaded = 0;
            Debug.Log("[ads] rewarded ad watched to the end");
            RewardedAdCompleted?.Invoke(RewardedAdNetwork.None, AdLocation.Default);
        }
    }

    public class IAPProduct
    {
        public string Name;
        public string Id;
        public string Price;
        public string Currency;
    }

    public class IAPSettings
    {
        public IAPProduct[] Products;
    }

    public static class EM_Settings
    {
        static IAPSettings settings;

        public static IAPSettings InAppPurchasing
        {
            get
            {
                if (settings == null)
                {
                    string[] rows = ((TextAsset)Resources.Load("EM_Settings")).text.Split('\n').Skip(1).Where(r => r.Trim() != "").ToArray();
                    settings = new IAPSettings { Products = rows.Select(r => r.Trim().Split(',')).Select(f => new IAPProduct { Name = f[0], Id = f[1], Price = f[2], Currency = f[3] }).ToArray() };
                }
                return settings;
            }
        }
    }

    public static class InAppPurchasing
    {
        public static event Action InitializeSucceeded;
        public static event Action<IAPProduct> PurchaseCompleted;
        public static event Action RestoreCompleted;
        public static event Action RestoreFailed;
        public static bool approvePurchases;
        static bool initialized;
        static HashSet<string> owned = new HashSet<string>();

        internal static void Init()
        {
            initialized = true;
            Debug.Log("[store] initialized");
            InitializeSucceeded?.Invoke();
        }

        public static bool IsInitialized()
        {
            return initialized;
        }

        public static IAPProduct GetIAPProductByName(string name)
        {
            return EM_Settings.InAppPurchasing.Products.FirstOrDefault(p => p.Name == name);
        }

        public static ProductMetadata GetProductLocalizedData(string name)
        {
            IAPProduct p = GetIAPProductByName(name);
            return new ProductMetadata { localizedPrice = decimal.Parse(p.Price, CultureInfo.InvariantCulture), localizedPriceString = p.Price + " " + p.Currency, isoCurrencyCode = p.Currency };
        }

        public static bool IsProductOwned(string name)
        {
            return owned.Contains(name);
        }

        public static void Purchase(string name)
        {
            // Succeeds only when approvePurchases is set, and otherwise raises no event, where the
            // plug-in would report a failed purchase.
            if (!approvePurchases)
            {
                Debug.Log("[store] purchase of " + name + " not paid");
                return;
            }
            owned.Add(name);
            Debug.Log("[store] purchase of " + name + " completed");
            PurchaseCompleted?.Invoke(GetIAPProductByName(name));
        }

        public static void RestorePurchases()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Debug.Log("[store] restore failed: no network");
                RestoreFailed?.Invoke();
                return;
            }
            Debug.Log("[store] purchases restored");
            RestoreCompleted?.Invoke();
        }
    }

    public static class RuntimeManager
    {
        public static void Init()
        {
            InAppPurchasing.Init();
        }
    }

    public static class GameServices
    {
        public static event Action UserLoginSucceeded;
        static bool signedIn;
        static Dictionary<string, long> best = new Dictionary<string, long>();

        public static bool IsInitialized()
        {
            return signedIn;
        }

        public static void Init()
        {
            // Sign-in here never fails and raises UserLoginSucceeded at once.
            signedIn = true;
            Debug.Log("[game services] signed in");
            UserLoginSucceeded?.Invoke();
        }

        public static void ReportScore(long score, string leaderboardName, Action<bool> callback)
        {
            // Keeps the best score per leaderboard and always reports success.
            best[leaderboardName] = Math.Max(score, best.TryGetValue(leaderboardName, out long old) ? old : score);
            Debug.Log("[game services] " + leaderboardName + " score " + score + ", best " + best[leaderboardName]);
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log(signedIn ? "[game services] leaderboards shown" : "[game services] not signed in");
        }

        public static void ShowLeaderboardUI(string leaderboardName)
        {
            Debug.Log(signedIn ? "[game services] leaderboard " + leaderboardName + " shown" : "[game services] not signed in");
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log(signedIn ? "[game services] achievements shown" : "[game services] not signed in");
        }
    }

    public static class NativeUI
    {
        public class AlertPopup
        {
        }

        public static AlertPopup Alert(string title, string message)
        {
            Debug.Log("[alert] " + title + ": " + message);
            return new AlertPopup();
        }
    }
}

namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public decimal localizedPrice;
        public string localizedPriceString;
        public string isoCurrencyCode;
    }
}
