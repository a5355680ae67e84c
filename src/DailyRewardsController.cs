/*
 * Decides at launch whether to show the daily-reward panel, based on the saved last-opened date
 * and the daysInRow streak. It then moves on to the main menu through ActionsAfterClosingPanel,
 * either at once or when the panel closes. The splash screen is tweened away to reveal the panel
 * and tweened back when the panel is hidden.
 */
using EasyMobile;
using System;
using UnityEngine;

public class DailyRewardsController : MonoBehaviour {
    Game game;
    public MovableUIParent dailyRewardsPanel;

    public GameObject buttonClose;

    public void Start() {
        game = FindObjectOfType<Game>();
    }

    private void ShowDailyPanelWithDelay() {
        buttonClose.SetActive(true);
        ShowDailyPanelAnimation();
        FindObjectOfType<DailyRewards>().SetRewardDay(SaveLoad.savedGame.daysInRow);
        // The streak is advanced after the panel reads it and wraps at 6. Example: 5 becomes 0.
        SaveLoad.savedGame.daysInRow = (SaveLoad.savedGame.daysInRow + 1) % 6;
        Debug.Log("++++++ daily panel opened");
    }

    public void CheckForReward() {

        // The first launch (date still MinValue) or a launch exactly one calendar day later shows
        // the panel. The MinValue check comes first, so AddDays is not reached on that value.
        if (SaveLoad.savedGame.lastOpenedDate == DateTime.MinValue || DateTime.Now.Date == SaveLoad.savedGame.lastOpenedDate.AddDays(1)) {
            LeanTween.moveY(game.splashScreen.gameObject, -20.0f, 0.6f).setEase(LeanTweenType.easeInOutCubic).setDelay(0.5f).setOnComplete(ShowDailyPanelWithDelay);
            
        } else if (DateTime.Now.Date > SaveLoad.savedGame.lastOpenedDate.AddDays(1)) {
            // A gap of more than one day resets the streak and skips the panel. A second launch on
            // the same day also skips it but keeps the streak.
            SaveLoad.savedGame.daysInRow = 0;
            foreach (MovableUI element in dailyRewardsPanel.elements) {
                element.gameObject.SetActive(false);
            }
            ActionsAfterClosingPanel();
        } else {
            foreach (MovableUI element in dailyRewardsPanel.elements) {
                element.gameObject.SetActive(false);
            }
            ActionsAfterClosingPanel();
        }

        // The date is stored in every branch, so a later launch on the same day never shows the
        // panel.
        SaveLoad.savedGame.lastOpenedDate = DateTime.Now.Date;
    }

    private void ShowDailyPanelAnimation() {
        foreach (MovableUI element in dailyRewardsPanel.elements) {
            LeanTween.move(element.GetComponent<RectTransform>(), element.targetPosition, element.duration).setEase(element.easing);
        }
    }

    public void HideDailyPanelAnimation() {
        foreach (MovableUI element in dailyRewardsPanel.elements) {
            LeanTween.move(element.GetComponent<RectTransform>(), element.startPosition, element.duration).setEase(element.easing);
        }
        LeanTween.cancel(game.splashScreen.gameObject);
        LeanTween.moveY(game.splashScreen.gameObject, 0.0f, 0.6f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(ActionsAfterClosingPanel);
        buttonClose.SetActive(false);
    }

    public void ActionsAfterClosingPanel() {
        buttonClose.SetActive(false);
        Debug.Log("------ daily panel closed");
        // With no connection the menu opens after 0.3 s. With ads active, the cross-promo is
        // requested and the menu is delayed to 1 s.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            game.Invoke("ShowMainMenu", 0.3f);
        } else {
            if (SaveLoad.savedGame.isNoAds == 0) {
                TelbetorPromo.RequestTelbetorPromo();
                TelbetorPromo.FetchTelbetorSquare();
                game.Invoke("ShowMainMenu", 1.0f);
            } else {
                game.Invoke("ShowMainMenu", 0.3f);
            }
        }
    }
}
