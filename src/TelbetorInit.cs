/*
 * Places and controls a cross-promo square and reacts to its callbacks. Start converts a pivot's
 * screen position into fractions of the screen, with x measured from the left and y from the top.
 * Example: a pivot at (540, 1440) on a 1080 by 1920 screen gives 0.5 and 0.25. The square is shown
 * only while ads are active, and removing it triggers a fetch for the next one. Closing or failing
 * sends the game to the main menu; loading mutes the menu music.
 */
using UnityEngine;
using UnityEngine.UI;

public class TelbetorInit : MonoBehaviour {
    bool isSquareShown;

    public RectTransform rect;
    public Transform pivot;
    float relativeX;
    float relativeY;

    public CanvasScaler scaler;

    public bool telbetorPromoLoaded = false;

    public TelbetorInit() {
    }

    void Start() {
        scaler.scaleFactor = (float)DeviceDisplay.scaleFactor;

        // The parent layout is rebuilt after the scale change so the pivot's position already
        // reflects it when it is read below.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect.transform.parent.GetComponent<RectTransform>());

        Debug.Log("Pivot X = " + Camera.main.WorldToScreenPoint(pivot.position).x);
        Debug.Log("Pivot Y = " + Camera.main.WorldToScreenPoint(pivot.position).y);

        Vector2 screenPoint = Camera.main.WorldToScreenPoint(pivot.position);
        relativeX = screenPoint.x / Screen.width;
        // Unity screen y starts at the bottom, so it is flipped to measure from the top.
        relativeY = 1 - screenPoint.y / Screen.height;
    }

    public void ShowTelbetorSquare() {
        if (SaveLoad.savedGame.isNoAds == 0) {
            TelbetorPromo.ShowTelbetorSquare(relativeX, relativeY);
            isSquareShown = true;
        }
    }

    public void RemoveTelbetorSquare() {
        // The flag stops a remove or fetch when no square was shown.
        if (isSquareShown) {
            TelbetorPromo.RemoveTelbetorSquare();
            isSquareShown = false;
            TelbetorPromo.FetchTelbetorSquare();
        }
    }

    public void CrossPromoClosed(string s) {
        Debug.Log("!!! !!! ________ CLOSED");
        FindObjectOfType<AudioController>().UnmuteMenuTrack();
        FindObjectOfType<HeyzapController>().ShowBanner();
        telbetorPromoLoaded = false;
        FindObjectOfType<Game>().ShowMainMenu();
    }

    public void CrossPromoFailed(string s) {
        Debug.Log("!!! !!! ________ FAILED");
        telbetorPromoLoaded = false;
        FindObjectOfType<Game>().ShowMainMenu();
    }

    public void CrossPromoLoaded(string s) {
        telbetorPromoLoaded = true;
        FindObjectOfType<AudioController>().MuteMenuTrack();
    }
}
