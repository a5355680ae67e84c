/*
 * Makes an object hop 10 local units up at random intervals of 1.5 to 5 seconds, then bounce back
 * to its starting height.
 */
using UnityEngine;

public class ShopRollJump : MonoBehaviour {

	float nextJumpTime;

	float minPeriod = 1.5f, maxPeriod = 5f;

	float originalY;
	
	// Use this for initialization
	void Start () {
		originalY = transform.localPosition.y;
		nextJumpTime = Time.time + UnityEngine.Random.Range(minPeriod, maxPeriod);
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time > nextJumpTime) {
			Jump();
			nextJumpTime = Time.time + UnityEngine.Random.Range(minPeriod, maxPeriod);
		}
	}

	void Jump() {
		// The rise takes 0.1 s and the fall 0.2 s, which is less than the shortest interval, so
		// jumps never overlap.
		LeanTween.moveLocalY(gameObject, originalY + 10f, 0.1f).setEase(LeanTweenType.easeInExpo).setOnComplete(() => {
			LeanTween.moveLocalY(gameObject, originalY, 0.2f).setEase(LeanTweenType.easeOutBounce);
		});
	}
}
