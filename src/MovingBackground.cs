/*
 * Scrolls the background diagonally every frame and swaps its material texture for the shop, menu
 * or lose screen, starting with the menu one.
 */
using UnityEngine;

public class MovingBackground : MonoBehaviour {
    public Texture shop;
    public Texture menu;
    public Texture lose;
    public float bgSpeed = 2;

    void Start () {
        SetMenuTexture();
    }
	
	void Update ()
    {
        Move();
    }

    void Move()
    {
        // The direction is (-1, 1) in local space, scaled by bgSpeed and frame time. With bgSpeed
        // 2, x falls 2 per second, so x reaches -4 about 2 seconds after leaving the origin and
        // the position then snaps back to zero.
        transform.Translate((Vector3.up - Vector3.right) * Time.deltaTime * bgSpeed);
        if (transform.position.x <= -4)
        {
            transform.position = Vector3.zero;
        }
    }

    void SetTexture(Texture tex)
    {
        GetComponent<Renderer>().material.mainTexture = tex;
    }

    public void SetShopTexture()
    {
        SetTexture(shop);
    }

    public void SetMenuTexture()
    {
        SetTexture(menu);
    }

    public void SetLoseTexture()
    {
        SetTexture(lose);
    }
}
