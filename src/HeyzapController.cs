/*
 * Wraps the Heyzap SDK for banners, interstitials and rewarded videos, and restores the saved
 * no-ads flag at Start. The display listener registered in Start sends completed rewarded videos
 * to AdsCallbacks by tag. It also freezes time, input and audio while an ad is showing and
 * restores them when the ad ends. The rvTags constants are shared by both classes: a tag set in
 * ShowIncentivazedVideo comes back as adTag in the listener. RemoveAds sets the static and saved
 * flags together.
 */
using Heyzap;
using UnityEngine;
using UnityEngine.UI;

public class HeyzapController : MonoBehaviour {

    public struct rvTags {
        public const string COLLECTABLES_LOSE = "rv_collectables_lose";
        public const string COLLECTABLES_STORE = "rv_collectables_store";
        public const string CONTINUE = "rv_continue";
    }

    public string heyzapID;

    [HideInInspector]
    bool isBannerShowCalled = false;
    string currentRvTag;

    AdsCallbacks callbacks;

    public static bool isNoAds = false;
    public static bool rvFetched = true;

    public GameObject noAdsButton;
    public GameObject restorePurchasesButton;
    public GameObject eventSystem;

    // Use this for initialization
    void Start() {
        callbacks = FindObjectOfType<AdsCallbacks>();
        
        restorePurchasesButton.SetActive(false);

        // The static flag copies the saved value, where 1 means ads were removed.
        isNoAds = SaveLoad.savedGame.isNoAds == 1;

        if (isNoAds) {
            HideAdsButtons();
        }

        HeyzapAds.Start(heyzapID, 0);
        AddHeyzapListener();
    }

    void HideAdsButtons() {
        HZBannerAd.Hide();
        noAdsButton.SetActive(false);
        restorePurchasesButton.SetActive(false);
    }

    private void AddHeyzapListener() {
        // States are matched as plain strings and several checks can run for one call. "show" sets
        // timeScale to 0, disables the EventSystem and pauses audio. "hide" and "failed" undo all
        // three. An incomplete result restores only what is still off.
        HZIncentivizedAd.AdDisplayListener listener = (string adState, string adTag) => {
            if (adState.Equals("incentivized_result_complete")) {
                Debug.Log("Result Complete " + adTag + " tag");
                callbacks.RewardedVideoCallback(adTag);
            }
            if (adState.Equals("incentivized_result_incomplete")) {
                Debug.Log("Result Incomplete " + adTag + " tag");
                Debug.Log("Video IS NOT Completed");

                if (Time.timeScale == 0) {
                    Time.timeScale = 1;
                }
                if (!eventSystem.activeSelf) {
                    eventSystem.SetActive(true);
                }
                AudioListener.pause = false;
            }
            if (adState.Equals("show")) {
                Debug.Log("Show " + adTag + " tag");
                Time.timeScale = 0;
                eventSystem.SetActive(false);
                AudioListener.pause = true;
            }
            if (adState.Equals("hide")) {
                Debug.Log("Hide " + adTag + " tag");
                Time.timeScale = 1;
                eventSystem.SetActive(true);
                AudioListener.pause = false;
            }
            if (adState.Equals("failed")) {
                Debug.Log("Failed " + adTag + " tag");
                Time.timeScale = 1;
                eventSystem.SetActive(true);
                AudioListener.pause = false;
            }
            if (adState.Equals("audio_starting")) {
                Debug.Log("Start Audio " + adTag + " tag");
                AudioListener.pause = true;
            }
            if (adState.Equals("audio_finished")) {
                Debug.Log("Finish Audio " + adTag + " tag");
                AudioListener.pause = false;
            }
            Debug.Log("HZ AD STATE " + adState + " AD TAG " + adTag);
        };

        HZIncentivizedAd.SetDisplayListener(listener);

        // Fetch a video ad form the Heyzap SDK
        HZIncentivizedAd.Fetch();
        HZInterstitialAd.Fetch();
    }

    public void ShowBanner() {
        if (!isNoAds && !isBannerShowCalled) {
            Debug.Log("Show Banner is Called");
            HZBannerAd.ShowWithOptions(new HZBannerShowOptions {
                Position = "bottom"
            });
        }
    }

    public void ShowIncentivazedVideo(string tag) {
        // Without an available video nothing is shown and no reward callback follows. Fetch runs
        // either way to load the next ad.
        if (HZIncentivizedAd.IsAvailable()) {
            HZIncentivizedShowOptions options = new HZIncentivizedShowOptions();
            options.Tag = tag;
            HZIncentivizedAd.ShowWithOptions(options);
        }
        HZIncentivizedAd.Fetch();
    }

    public void ShowInterstitial() {
        // Interstitials are skipped once ads are removed, but a fetch is still requested after
        // every call.
        if (!isNoAds && HZInterstitialAd.IsAvailable()) {
            HZInterstitialAd.Show();
        }
        HZInterstitialAd.Fetch();
    }

    public void RemoveAds() {
        isNoAds = true;
        SaveLoad.savedGame.isNoAds = 1;
        HideAdsButtons();
    }

    public void ShowTestSuit() {
        Heyzap.HeyzapAds.ShowMediationTestSuite();
    }
}
