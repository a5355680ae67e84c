/*
 * Shows one tutorial animation per game type while that type's save flag is still true, and
 * records the shown group in current. HideTutorial(true) then clears that group's flag so the
 * tutorial does not return. HideTutorial always hides every animation. ResetTutorial sets all six
 * flags back to true.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

    public GameObject swipeAnimation;
    public GameObject tapAnimation;
    public GameObject fastTapAnimation;
    public GameObject carrotTutorialAnimation;
    public GameObject toasterTutorialAnimation;
    public bool tutorialActive;
    /// <summary>
    /// Holds 0, 1 (for all of types 1 to 5), or 6 to 9. HideTutorial reads it to decide which flag
    /// to clear.
    /// </summary>
    int current;

    void Start () {
        // Passing false hides every animation without clearing any flag.
        HideTutorial(false);
    }

    void Update () {

    }

    /// <summary>
    /// Current is set even when the flag is already false, so a later HideTutorial(true) just
    /// clears a false flag again. Type 7 shows no animation and only hides the others. Unknown
    /// types hide all animations and leave current unchanged.
    /// </summary>
    public void ShowTutorial (int type) {
        switch (type) {
            case 0:
                current = 0;
                if (SaveLoad.savedGame.sushiTutorial)
                    swipeAnimation.SetActive(true);
                break;
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
                current = 1;
                if (SaveLoad.savedGame.rollTutorial)
                    tapAnimation.SetActive(true);
                break;
            case 6:
                current = 6;
                if(SaveLoad.savedGame.potatoTutorial)
                    fastTapAnimation.SetActive(true);
                break;
            case 7:
                current = 7;
                if (SaveLoad.savedGame.fishTutorial)
                    HideTutorial(false);
                break;
            case 8:
                current = 8;
                if (SaveLoad.savedGame.carrotTutorial)
                    carrotTutorialAnimation.SetActive(true);
                break;
            case 9:
                current = 9;
                if (SaveLoad.savedGame.toasterTutorial) {
                    toasterTutorialAnimation.SetActive(true);
                    // Release is cleared before Hold is set so a leftover Release from an earlier
                    // toaster round cannot fire. Toaster drives the same two triggers.
                    toasterTutorialAnimation.GetComponent<Animator>().ResetTrigger("Release");
                    toasterTutorialAnimation.GetComponent<Animator>().SetTrigger("Hold");
                }
                break;
            default:
                HideTutorial(false);
                break;
        }
    }
    
    /// <summary>
    /// When done is true, clears the flag for current. In every case it hides all five animations
    /// and recomputes tutorialActive.
    /// </summary>
    public void HideTutorial(bool done = true) {
        
        if(done)
            switch (current) {
                case 0:
                    SaveLoad.savedGame.sushiTutorial = false;
                    break;
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    SaveLoad.savedGame.rollTutorial = false;
                    break;
                case 6:
                    SaveLoad.savedGame.potatoTutorial = false;
                    break;
                case 7:
                    SaveLoad.savedGame.fishTutorial = false;
                    break;
                case 8:
                    SaveLoad.savedGame.carrotTutorial = false;
                    break;
                case 9:
                    SaveLoad.savedGame.toasterTutorial = false;
                    break;
                default:
                    break;
            }
        {
            swipeAnimation.SetActive(false);
            tapAnimation.SetActive(false);
            fastTapAnimation.SetActive(false);
            carrotTutorialAnimation.SetActive(false);
            toasterTutorialAnimation.SetActive(false);
        }
        // Only the sushi, roll, potato and fish flags count here. The carrot and toaster flags
        // never make this true.
        tutorialActive = SaveLoad.savedGame.sushiTutorial || SaveLoad.savedGame.rollTutorial || SaveLoad.savedGame.potatoTutorial || SaveLoad.savedGame.fishTutorial;
    }

    /// <summary>
    /// tutorialActive keeps its old value until HideTutorial runs again, and no animation is shown
    /// here.
    /// </summary>
    public void ResetTutorial() {
        SaveLoad.savedGame.sushiTutorial = true;
        SaveLoad.savedGame.rollTutorial = true;
        SaveLoad.savedGame.potatoTutorial = true;
        SaveLoad.savedGame.fishTutorial = true;
        SaveLoad.savedGame.carrotTutorial = true;
        SaveLoad.savedGame.toasterTutorial = true;
    }
}
