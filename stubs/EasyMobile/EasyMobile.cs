// Stand-in for the EasyMobile plug-in (namespace EasyMobile), written for this project: billing with
// no store (purchases fail, restores find nothing), local game services, native alert and rating.
// It declares only the EasyMobile types the game names, so nothing clashes with its other imports.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace EasyMobile {
    public class IAPProduct { }

    public static class IAPManager {
        public static event Action<IAPProduct> PurchaseCompleted, PurchaseFailed;
        public static event Action RestoreCompleted, RestoreFailed;
        static bool initialized;
        static readonly HashSet<string> owned = new HashSet<string>();

        static IAPManager() {
            EngineHost.OnReset += () => {
                initialized = false; owned.Clear();
                PurchaseCompleted = PurchaseFailed = null; RestoreCompleted = RestoreFailed = null;
            };
        }

        /// <summary>Tests only: marks a product as bought, so Purchase and IsProductOwned succeed.</summary>
        public static void SetOwnedForTest(string productName) => owned.Add(productName);

        public static bool IsInitialized() => initialized;

        public static void InitializePurchasing() {
            initialized = true;
            Console.WriteLine("[iap] purchasing initialized");
        }

        public static void Purchase(string productName) {
            Console.WriteLine("[iap] purchase " + productName);
            var product = new IAPProduct();
            if (owned.Contains(productName)) {
                Console.WriteLine("[iap] purchase completed: " + productName);
                PurchaseCompleted?.Invoke(product);
            } else {
                Console.WriteLine("[iap] purchase failed: " + productName + " (no store here)");
                PurchaseFailed?.Invoke(product);
            }
        }

        public static void RestorePurchases() {
            if (!initialized) { Console.WriteLine("[iap] restore failed: purchasing not initialized"); RestoreFailed?.Invoke(); return; }
            Console.WriteLine("[iap] restore completed, owned: " + (owned.Count == 0 ? "nothing" : string.Join(", ", owned)));
            RestoreCompleted?.Invoke();
        }

        public static bool IsProductOwned(string productName) => owned.Contains(productName);

        // No receipt exists without a store.
        public static AppleInAppPurchaseReceipt GetAppleIAPReceipt(string productName) => null;
        public static GooglePlayReceipt GetGooglePlayReceipt(string productName) => null;
        public static Product GetProduct(string productName) => new Product();
    }

    public class MobileNativeAlert { }

    public static class MobileNativeUI {
        public static MobileNativeAlert Alert(string title, string message) {
            Console.WriteLine("[alert] " + title + ": " + message);
            return new MobileNativeAlert();
        }
    }

    public static class GameServiceManager {
        static bool signedIn;
        static readonly Dictionary<string, long> best = new Dictionary<string, long>();

        static GameServiceManager() {
            EngineHost.OnReset += () => { signedIn = false; best.Clear(); };
        }

        /// <summary>Best score reported to each leaderboard since the last reset.</summary>
        public static IReadOnlyDictionary<string, long> BestScores => best;

        public static bool IsInitialized() => signedIn;

        /// <summary>
        /// Signs in at once and synchronously. EasyMobile's Init goes through the platform's game
        /// service, so there IsInitialized may stay false until authentication finishes.
        /// </summary>
        public static void Init() {
            if (signedIn) return;
            signedIn = true;
            Console.WriteLine("[leaderboard] local player signed in");
        }

        public static void ReportScore(long score, string leaderboardName) {
            if (!signedIn) { Console.WriteLine("[leaderboard] score " + score + " ignored: not signed in"); return; }
            if (!best.TryGetValue(leaderboardName, out long old) || score > old) best[leaderboardName] = score;
            Console.WriteLine("[leaderboard] " + leaderboardName + ": reported " + score + ", best " + best[leaderboardName]);
        }

        public static void ShowLeaderboardUI() {
            if (!signedIn) { Console.WriteLine("[leaderboard] no player signed in"); return; }
            if (best.Count == 0) Console.WriteLine("[leaderboard] no scores yet");
            foreach (var pair in best) Console.WriteLine("[leaderboard] " + pair.Key + ": " + pair.Value);
        }
    }

    public static class MobileNativeRatingRequest {
        /// <summary>
        /// Always true in this stub, while EasyMobile's check follows its rating-request settings
        /// and earlier requests.
        /// </summary>
        public static bool CanRequestRating() => true;

        public static void RequestRating() => Console.WriteLine("[rating] rating requested");
    }
}
