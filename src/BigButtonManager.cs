/*
 * Decides which big button the end screen shows, from the play count on Game, the saved collected
 * total and whether the gacha panel still has a locked hand or roll. ChooseButton calls exactly
 * one Show method. Each Show method sets all five buttons, so nothing is left over from an earlier
 * choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class BigButtonManager : MonoBehaviour
{
    public GameObject gatchaButton, videoButton, giftButton, rightReplayButton, centerReplayButton;
    public GachaPanel gachaPanel;

    public void ChooseButton()
    {
        int playsCount = FindObjectOfType<Game>().playCountFromStart;

        bool gacha = SaveLoad.savedGame.collected >= 100 && (gachaPanel.isAnyLockedHandForGacha() || gachaPanel.isAnyLockedRollForGacha());
        // The video button is offered on every third play: 3, 6, 9.
        bool video = playsCount > 1 && playsCount % 3 == 0;
        // The gift button is offered on play 2 and on every multiple of 4: 4, 8, 12.
        bool gift = playsCount == 2 || (playsCount > 0 && playsCount % 4 == 0);

        // The checks run in order video, gift, gacha, replay. On play 12 both video and gift are
        // true, so video wins.
        if (video)
        {
            ShowVideoButton();
            // Choosing video also clears the square-banner permission and the watched flag on
            // Game.
            FindObjectOfType<Game>().canShowSquareBanner = false;
            FindObjectOfType<Game>().rewardedVideoWatched = false;
            Debug.Log("<color=Cyan>!!!!!!!!!! Showing rewarded button = "+ playsCount + "</color>");
        }
        else if (gift)
        {
            ShowGiftButton();
        }
        else if (gacha)
        {
           
            ShowGatchaButton();
        }
        else
        {
            ShowCenterReplayButton();
        }
    }

    public void ShowGatchaButton()
    {
        gatchaButton.SetActive(true);
        videoButton.SetActive(false);
        giftButton.SetActive(false);
        rightReplayButton.SetActive(true);
        centerReplayButton.SetActive(false);
    }

    public void ShowVideoButton()
    {
        gatchaButton.SetActive(false);
        videoButton.SetActive(true);
        giftButton.SetActive(false);
        rightReplayButton.SetActive(true);
        centerReplayButton.SetActive(false);
    }


    public void ShowGiftButton()
    {
        gatchaButton.SetActive(false);
        videoButton.SetActive(false);
        giftButton.SetActive(true);
        rightReplayButton.SetActive(true);
        centerReplayButton.SetActive(false);
    }

    public void ShowCenterReplayButton()
    {
        gatchaButton.SetActive(false);
        videoButton.SetActive(false);
        giftButton.SetActive(false);
        rightReplayButton.SetActive(false);


        centerReplayButton.SetActive(true);
        // Only the centered replay path sets the button back to interactable.
        centerReplayButton.GetComponent<Button>().interactable = true;
    }
}
