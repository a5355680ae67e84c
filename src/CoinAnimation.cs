using UnityEngine;

public class CoinAnimation : MonoBehaviour {
    public Animator anim;

    float nextAnimTime = 1.0f;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        // Next time is advanced from the old target, not Time.time, so after a long pause several
        // frames may trigger in a row.
        if (Time.time > nextAnimTime) {
            nextAnimTime += Random.Range(1f, 3f);
            // Resetting first stops a stale trigger from queuing a second play.
            anim.ResetTrigger("Play");
            anim.SetTrigger("Play");
        }
    }

    void OnDisable() {
        anim.ResetTrigger("Play");
    }
}
