/*
 * Bobs an object up and down around its starting local position, 1.5 units each way at 3 units per
 * second.
 */
using UnityEngine;

public class ShopArrow : MonoBehaviour {

	private bool movingDown = false;

	private Vector3 originalPosition;

	private float speed = 3f;

	private float border = 1.5f;
	
	// Use this for initialization
	void Start () {
		originalPosition = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		// Direction flips only once the arrow has passed a bound, so each leg from one bound to
		// the other takes about one second.
		if (movingDown && (transform.localPosition.y < originalPosition.y - border))
		    movingDown = false;

		else if (!movingDown && (transform.localPosition.y > originalPosition.y + border))
		    movingDown = true;

		if (movingDown)
		    transform.localPosition -= Time.deltaTime * speed * Vector3.up;

		else
		    transform.localPosition += Time.deltaTime * speed * Vector3.up;
	
	}
}
