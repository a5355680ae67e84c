/*
 * Shows or hides a panel by setting its CanvasGroup alpha to 1 or 0.
 */
using UnityEngine;
public class ShopItemFaderControl : MonoBehaviour
{
    public CanvasGroup FadePane;

    public void FadeIn()
    {
        FadePane.alpha = 1;
    }

    public void FadeOut()
    {
        FadePane.alpha = 0;
    }
}
