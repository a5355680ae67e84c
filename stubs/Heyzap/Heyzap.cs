// Stand-in for the Heyzap ads SDK (namespace Heyzap), written for this project: no ad network here.
// Start + Fetch load an ad; a rewarded show plays for AdSeconds of unscaled time, then completes.
using System;
using System.Globalization;
using UnityEngine;

namespace Heyzap {
    public static class HeyzapAds {
        /// <summary>How long a rewarded video "plays", in unscaled seconds (a setting: kept across resets).</summary>
        public static float AdSeconds = 1f;
        internal static bool started, rewardedLoaded, interstitialLoaded;
        internal static HZIncentivizedAd.AdDisplayListener listener;
        internal static string playingTag;
        internal static float playedSeconds;
        internal static bool playing;
        internal static int shownFrame;

        static HeyzapAds() {
            EngineHost.OnReset += () => {
                started = rewardedLoaded = interstitialLoaded = playing = false;
                listener = null; playingTag = null; playedSeconds = 0f;
            };
            // Playback is simulated with no ad network. The frame that showed the ad is skipped,
            // then unscaled time accrues until it reaches AdSeconds, less a small tolerance. The
            // listener then gets complete, followed by hide.
            EngineHost.OnFrame += () => {
                if (!playing || Time.frameCount == shownFrame) return;
                playedSeconds += Time.unscaledDeltaTime;
                if (playedSeconds < AdSeconds - 1e-4f) return;
                playing = false;
                string tag = playingTag;
                Console.WriteLine("[ads] rewarded video completed (tag " + tag + ")");
                Tell("incentivized_result_complete", tag);
                Tell("hide", tag);
            };
        }

        /// <summary>
        /// The publisher id and options are only logged; no ad network is started.
        /// </summary>
        public static void Start(string publisherId, int options) {
            started = true;
            Console.WriteLine("[ads] started (publisher " + publisherId + ", options " + options + ")");
        }

        public static void ShowMediationTestSuite() => Console.WriteLine("[ads] test suite");

        internal static void Tell(string state, string tag) => listener?.Invoke(state, tag);
    }

    public class HZIncentivizedShowOptions { public string Tag; }
    public class HZBannerShowOptions { public string Position; }

    public class HZIncentivizedAd {
        public delegate void AdDisplayListener(string adState, string adTag);

        public static void SetDisplayListener(AdDisplayListener listener) => HeyzapAds.listener = listener;

        public static void Fetch() {
            if (!HeyzapAds.started) { Console.WriteLine("[ads] rewarded fetch ignored: ads not started"); return; }
            HeyzapAds.rewardedLoaded = true;
        }

        public static bool IsAvailable() => HeyzapAds.rewardedLoaded;

        public static void ShowWithOptions(HZIncentivizedShowOptions options) {
            string tag = options?.Tag;
            if (!HeyzapAds.rewardedLoaded) { Console.WriteLine("[ads] no rewarded video available (tag " + tag + ")"); return; }
            if (HeyzapAds.playing) { Console.WriteLine("[ads] a rewarded video is already playing"); return; }
            HeyzapAds.rewardedLoaded = false;
            HeyzapAds.playing = true;
            HeyzapAds.playingTag = tag;
            HeyzapAds.playedSeconds = 0f;
            HeyzapAds.shownFrame = Time.frameCount;
            Console.WriteLine("[ads] rewarded video shown (tag " + tag + ", "
                + HeyzapAds.AdSeconds.ToString(CultureInfo.InvariantCulture) + " s)");
            HeyzapAds.Tell("show", tag);
        }
    }

    public class HZInterstitialAd {
        public static void Fetch() {
            if (!HeyzapAds.started) { Console.WriteLine("[ads] interstitial fetch ignored: ads not started"); return; }
            HeyzapAds.interstitialLoaded = true;
        }

        public static bool IsAvailable() => HeyzapAds.interstitialLoaded;

        public static void Show() {
            if (!HeyzapAds.interstitialLoaded) { Console.WriteLine("[ads] no interstitial available"); return; }
            HeyzapAds.interstitialLoaded = false;
            Console.WriteLine("[ads] interstitial shown");
        }
    }

    public class HZBannerAd {
        public static void ShowWithOptions(HZBannerShowOptions options) =>
            Console.WriteLine("[ads] banner shown at " + (options?.Position ?? "bottom"));

        public static void Hide() => Console.WriteLine("[ads] banner hidden");
    }
}
