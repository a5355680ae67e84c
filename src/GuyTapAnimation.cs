/*
 * Each press toggles this object's Animator on or off and clears its rotation. It then puts the
 * linked MovableUI at local (0, -100, 0) and tweens it to its target.
 */
using UnityEngine;

public class GuyTapAnimation : MonoBehaviour {
    private Animator anim;
    public MovableUI movableScript;

    void Start ()
    {
        anim = GetComponent<Animator>();
    }
	
	public void Pressed()
    {
        anim.enabled = !anim.enabled;

        transform.eulerAngles = Vector3.zero;
        movableScript.GetComponent<RectTransform>().localPosition = new Vector3(0, -100, 0);
        movableScript.Show();
    }
}
