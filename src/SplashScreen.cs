/*
 * Slides the object to y = 0 and then to y = -10 using two delayed tweens. Setting test replays
 * the sequence once.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour {
    public bool test = false;

    public float delay = 0.5f;

    void Update() {
        if (test) {
            Play();
            test = false;
        }
    }

    public void Play() {
        // Both moves take 0.3s. With delay 0.5, the second move starts at 1.7s, 0.2s after the
        // first one ends.
        LeanTween.moveY(gameObject, 0f, 0.3f).setEase(LeanTweenType.easeInOutCubic).setDelay(1.2f);
        LeanTween.moveY(gameObject, -10f, 0.3f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(
            OnCompletePlay).setDelay(delay + 1.2f);
    }

    void OnCompletePlay() {
    }
}
