/*
 * Routes rewarded-video requests from UI buttons to the HeyzapController found in Start, so the
 * show methods only work after Start has run. Each ad placement pairs a target GameObject with a
 * method name set in the Inspector. When a video finishes, RewardedVideoCallback sends that method
 * name to the target for the returned tag. It then sends interstitialPreventCall to
 * interstitialPrevent for every tag, including unknown ones.
 */
using UnityEngine;

public class AdsCallbacks : MonoBehaviour {

    public GameObject rvCollectablesLose;
    public string rvCollectablesLoseCall;

    [SpaceAttribute]
    public GameObject rvCollectablesStore;
    public string rvCollectablesStoreCall;

    [SpaceAttribute]
    public GameObject rvContinue;
    public string rvContinueCall;

    [SpaceAttribute]
    public GameObject interstitialPrevent;
    public string interstitialPreventCall;

    HeyzapController heyzap;

    // Use this for initialization
    void Start () {
        heyzap = FindObjectOfType<HeyzapController>();
	}

    public void ShowVideoForCollectablesLose() {
        Debug.Log("<color=Cyan>Show Rewarded Video: rv_collectables_lose</color>");
        heyzap.ShowIncentivazedVideo(HeyzapController.rvTags.COLLECTABLES_LOSE);
    }

    public void ShowVideoForCollectablesStore() {
        Debug.Log("<color=Cyan>Shown Rewarded Video: rv_collectables_store</color>");
        heyzap.ShowIncentivazedVideo(HeyzapController.rvTags.COLLECTABLES_STORE);
    }

    public void ShowVideoForContinue() {
        Debug.Log("<color=Cyan>Shown Rewarded Video: rv_continue</color>");
        heyzap.ShowIncentivazedVideo(HeyzapController.rvTags.CONTINUE);
    }

    /// <summary>
    /// rvTag is the tag passed to ShowIncentivazedVideo, returned by HeyzapController's display
    /// listener. An unmatched tag rewards nothing. Each SendMessage uses the default receiver rule,
    /// so Unity reports an error if the target has no method with that name.
    /// </summary>
    public void RewardedVideoCallback(string rvTag) {
        switch (rvTag) {
            case HeyzapController.rvTags.COLLECTABLES_LOSE:
                rvCollectablesLose.SendMessage(rvCollectablesLoseCall);
                break;
            case HeyzapController.rvTags.COLLECTABLES_STORE:
                rvCollectablesStore.SendMessage(rvCollectablesStoreCall);
                break;
            case HeyzapController.rvTags.CONTINUE:
                rvContinue.SendMessage(rvContinueCall);
                break;

            default:
                break;
        }
        interstitialPrevent.SendMessage(interstitialPreventCall);
    }
    
}
