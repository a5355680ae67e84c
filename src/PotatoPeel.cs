/*
 * Shakes a peel with noise in a coroutine, or deactivates it, when PlayShake or PlayShakeLose is
 * received. Both entry points stop any running shake and restore the position saved when that
 * shake began. They then set the strength and start a new shake. Setting test to true triggers a
 * normal shake on the next frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PotatoPeel : MonoBehaviour {
    public bool test;
    public float duration = .5f;
    public float speed = 1.0f;
    public float magnitude = .1f;

    private Vector3 originalPos;
    private bool isShaking;

    void Awake()
    {

    }

    public void PlayShake(bool hideSelf = false)
    {
        // A normal shake is skipped while a tween is moving this peel, such as the throw from
        // PotatoFrame; the lose shake has no such check.
        if (LeanTween.isTweening(gameObject))
            return;
        magnitude = .2f;
        duration = .5f;
        speed = 1f;
        StopAllCoroutines();
        ReturnToRest();
        if (hideSelf)
        {
            gameObject.SetActive(false);
        } else
            StartCoroutine("Shake");
    }

    public void PlayShakeLose(bool hideSelf = false)
    {
        magnitude = .4f;
        duration = .6f;
        speed = 9f;
        StopAllCoroutines();
        ReturnToRest();
        if (hideSelf)
        {
            gameObject.SetActive(false);
        }
        else
            StartCoroutine("Shake");
    }

    /// <summary>
    /// Puts back the start position of a shake that was cut short.
    /// </summary>
    void ReturnToRest()
    {
        if (isShaking)
        {
            transform.localPosition = originalPos;
            isShaking = false;
        }
    }

    void Update()
    {
        if (test)
        {
            test = false;
            PlayShake();
        }
    }

    IEnumerator Shake()
    {
        Debug.Log(">> Shaking " + this.gameObject.name);
        float elapsed = 0.0f;
        originalPos = transform.localPosition;
        isShaking = true;
        float randomStart = Random.Range(-1000.0f, 1000.0f);

        // The loop runs the whole duration, so the damper reaches 0 and the peel ends at rest.
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float percentComplete = elapsed / duration;
            // The damper stays at 1 for the first half and then falls linearly to 0. At 75%, it is
            // 1 - (1.5 - 1) = 0.5.
            float damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f);
            float alpha = randomStart + speed * percentComplete;
            // The two samples feed alpha on different axes, so x and y wobble independently.
            float x = Util.Noise.GetNoise(alpha, 0, 0) * 2.0f - 1.0f;
            float y = Util.Noise.GetNoise(0, alpha, 0) * 2.0f - 1.0f;

            x *= magnitude * damper;
            // x takes the sign of the rest position, so a peel right of zero moves only to the
            // right, and one at or left of zero moves only to the left.
            if (originalPos.x > 0)
            {
                x = Mathf.Abs(x);
            }
            else
            {
                x = -Mathf.Abs(x);
            }

            y *= magnitude * damper;

            transform.position = new Vector3(x + originalPos.x, y + originalPos.y, originalPos.z);
            yield return null;
        }
        isShaking = false;
    }
}
