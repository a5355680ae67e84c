/*
 * Hides its Image at Awake, and Play starts the RedPanel animation state. Setting test to true
 * triggers Play on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class RedPanel : MonoBehaviour
{
    public Image img;
    public Animator anim;

    public bool test;

    void Awake()
    {
        img = GetComponent<Image>();
        anim = GetComponent<Animator>();

        img.enabled = false;
    }

    void Update()
    {
        if (test)
        {
            test = false;
            Play();
        }
    }

    public void Play()
    {
        anim.Play("RedPanel");
    }
}
