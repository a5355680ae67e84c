/*
 * Drops a collectable coin from above the screen to a random spot, and counts it once when tapped.
 * Awake finds the splash and Game objects by name, so both must exist in the scene under those
 * names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coin : MonoBehaviour {
    public GameObject splash;
    public Game game;

    public Sprite originalSprite;
    SpriteRenderer rend;

	// Use this for initialization
	void Awake () {
        splash = GameObject.Find("CoinSplash");
        game = GameObject.Find("Game").GetComponent<Game>();
        rend = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update() {

    }

    public void Show() {
        // x falls in a left band [-2.26, -1.3] or a right band [1.5, 2.26], and the landing y
        // falls in [-4.2, -1.4] or [2.5, 3.5]. Each band has about even odds, which keeps coins
        // clear of the middle.
        float rndX = Random.Range(0f, 1f) > 0.5f ? Random.Range(-2.26f, -1.3f) : Random.Range(1.5f, 2.26f);
        float rndY = Random.Range(0f, 1f) > 0.5f ? Random.Range(-4.2f, -1.4f) : Random.Range(2.5f, 3.5f);

        transform.position = Vector3.up * 6f + Vector3.right * rndX;

        LeanTween.moveY(gameObject, rndY, 0.5f).setEase(LeanTweenType.easeOutBounce).setOnComplete(() => { });
    }

    private void Take() {
        splash.transform.position = transform.position;
        splash.GetComponent<Animator>().SetTrigger("Splash");
        game.TakeCoin(1);
    }

    public void OnMouseUp() {
        // A coin already taken stays hidden until HideSelf ends, and is not counted again.
        if (!rend.enabled) return;
        Take();
        StartCoroutine("HideSelf");
    }

    /// <summary>
    /// The renderer is turned back on after deactivation so the coin is visible the next time it is
    /// activated and shown.
    /// </summary>
    IEnumerator HideSelf() {
        rend.enabled = false;
        yield return new WaitForSeconds(0.1f);
        rend.sprite = originalSprite;
        gameObject.SetActive(false);
        rend.enabled = true;
    }
}
