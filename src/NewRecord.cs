/*
 * Drops the character and text to y 4.3 with a bouncing ease. After about three seconds it moves
 * both up to y 8.3, the text starting slightly later.
 */
using UnityEngine;

public class NewRecord : MonoBehaviour {
    public GameObject guy;
    public GameObject text;

    public void Show()
    {
        Debug.Log("NEW RECORD");
        LeanTween.moveY(guy, 4.3f, 0.2f).setEase(LeanTweenType.easeOutBounce);
        LeanTween.moveY(text, 4.3f, 0.3f).setEase(LeanTweenType.easeOutBounce);

        LeanTween.moveY(guy, 8.3f, 0.8f).setDelay(3f);
        LeanTween.moveY(text, 8.3f, 0.4f).setDelay(3.15f);
    }
}
