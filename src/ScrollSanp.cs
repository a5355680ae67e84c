using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Snap scroller of a shop tab: the items are the children of the scroll view's content, in the
/// order of the save's status arrays, and the target item is brought to the middle of the view.
/// </summary>
public class ScrollSanp : MonoBehaviour {

    public ScrollRect scrollRect;
    public int targetItem;

    /// <summary>
    /// Jumps at once, without easing. It may be called in the frame the tab is switched on, before
    /// Start, so it finds the scroll view itself.
    /// </summary>
    public void InstantLerpToTargetItem(int index) {
        if (scrollRect == null) {
            scrollRect = GetComponent<ScrollRect>();
        }
        targetItem = index;
        RectTransform content = scrollRect.content;
        RectTransform item = (RectTransform)content.GetChild(index);
        scrollRect.StopMovement();
        content.anchoredPosition = new Vector2(-item.anchoredPosition.x, content.anchoredPosition.y);
    }
}
