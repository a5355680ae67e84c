/*
 * Remembers its Awake position, and Return cancels running tweens and snaps back there.
 */
using UnityEngine;

public class Returnable : MonoBehaviour {
    public Vector3 originalPos;

    void Awake ()
    {
        originalPos = transform.position;
    }

    public void Return()
    {
        LeanTween.cancel(gameObject);
        transform.position = originalPos;
    }
}
