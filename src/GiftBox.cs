/*
 * Forwards the gift box animation's end to the gacha panel so it can proceed.
 */
using UnityEngine;

public class GiftBox : MonoBehaviour {

    public GachaPanel gachaPanel;

    public void GiftBoxAnimationEnd()
    {
        gachaPanel.GiftBoxReadyToBoom();
    }
}
