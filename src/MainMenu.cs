/*
 * Shows the main menu by activating its bubble, collected text, coin, logo and character, then
 * moving each into place. Hide deactivates all five at once.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
    public RectTransform MainMenuBubble;
    public GameObject CollectedText;
    public GameObject Coin;
    public GameObject Logo;
    public GameObject Guy;

    public void Show()
    {
        MainMenuBubble.gameObject.SetActive(true);
        CollectedText.SetActive(true);
        Coin.SetActive(true);
        Logo.SetActive(true);
        Guy.SetActive(true);

        // Each of the three moves uses elastic easing with its own target and duration.
        LeanTween.moveY(MainMenuBubble, -70f, 1f).setEase(LeanTweenType.easeOutElastic);

        // The collected text and coin animate themselves through their own Show methods, called by
        // name.
        CollectedText.SendMessage("Show");
        Coin.SendMessage("Show");
        LeanTween.moveY(Logo, 0f, 1.5f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.moveY(Guy, -3.7f, 0.5f).setEase(LeanTweenType.easeOutElastic);
    }

    public void Hide()
    {
        MainMenuBubble.gameObject.SetActive(false);
        CollectedText.SetActive(false);
        Coin.SetActive(false);
        Logo.SetActive(false);
        Guy.SetActive(false);
    }
}
