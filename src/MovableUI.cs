/*
 * Slides a UI element from startPosition to the anchored position it had at Awake, which becomes
 * its target.
 */
using UnityEngine;

public class MovableUI : MonoBehaviour {
    public Vector3 targetPosition;
    public Vector3 startPosition;
    public LeanTweenType easing = LeanTweenType.easeOutElastic;
    public float duration = 0.5f;

    public bool isHideOnBeginning = true;

    void Awake()
    {
        targetPosition = GetComponent<RectTransform>().anchoredPosition;
        if (isHideOnBeginning)
            Hide();
    }

    public void Show()
    {
        LeanTween.move(GetComponent<RectTransform>(), targetPosition, duration).setEase(easing);
    }

    public void Hide()
    {
        // Cancelling running tweens first stops an unfinished Show from pulling the element away
        // from startPosition.
        LeanTween.cancel(gameObject);
        GetComponent<RectTransform>().anchoredPosition = startPosition;
    }
}
