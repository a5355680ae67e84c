/*
 * Turns a clock hand clockwise so it makes one full turn in the time given to Play. Reset stops
 * it, tweens the hand back and hides the red background, which Lose shows.
 */
using UnityEngine;

public class Clock : MonoBehaviour {

    public Transform arrow;

    bool isPlay = false;
    float time = 5f;

    public GameObject redBack;

	void Update () {
        if (isPlay) {
            // The rate is 360 / time degrees per second; with time = 5 the hand turns 72 degrees
            // each second.
            arrow.Rotate(-Vector3.forward * Time.deltaTime * 360 / time);
        }
    }

    public void Play(float _time) {
        isPlay = true;
        time = _time;
    }

    public void Reset () {
        isPlay = false;

        // The sign of the cross product's z picks the turning side. The tween angle is then the
        // hand's angle from up plus 20, or, on the other side, 360 minus that sum plus 40.
        Vector3 cross = Vector3.Cross(arrow.up, Vector3.up);
        float angle = Vector2.Angle(arrow.up, Vector2.up) + 20.0f;
        if (cross.z < 0) {
            angle = (360.0f - angle) + 40.0f;
        }

        Debug.Log("angle " + angle);

        LeanTween.rotateAround(arrow.gameObject, Vector3.forward, angle, 0.2f);
        redBack.SetActive(false);
    }

    public void Lose() {
        redBack.SetActive(true);
        isPlay = false;
    }
}
