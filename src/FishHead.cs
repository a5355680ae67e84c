/*
 * Shakes a severed fish head in place with noise-driven jitter. The three PlayShake variants
 * differ only in magnitude, duration and speed. Each one stops any running shake and puts the head
 * back where the old shake started. It then either deactivates the object or starts the Shake
 * coroutine. Shake records the start position, offsets from it every frame and clears isShaking
 * when done, so ReturnToRest knows no restore is needed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishHead : MonoBehaviour
{
    public bool test;
    public float duration = .5f;
    public float speed = 1.0f;
    public float magnitude = 0.1f;

    /// <summary>
    /// The start position of the current shake; it is only meaningful while isShaking is true.
    /// </summary>
    private Vector3 originalPos;
    private bool isShaking;

    void Awake()
    {
    }

    public void PlayShake(bool hideSelf = false)
    {
        magnitude = .2f;
        duration = .5f;
        speed = 1f;
        // Stopping first and restoring the rest position keeps a new shake from starting at an
        // offset left by the old one.
        StopAllCoroutines();
        ReturnToRest();
        if(hideSelf == true)
        {
            gameObject.SetActive(false);
        }
        else
        {
            StartCoroutine("Shake");
        }
    }

    public void PlayShakeLose(bool hideSelf = false)
    {
        magnitude = .4f;
        duration = .6f;
        speed = 9f;
        StopAllCoroutines();
        ReturnToRest();
        if(hideSelf == true)
        {
            gameObject.SetActive(false);
        }
        else
        {
            StartCoroutine("Shake");
        }
    }

    public void PlayShakeCut(bool hideSelf = false)
    {
        magnitude = .6f;
        duration = .2f;
        speed = 8f;
        StopAllCoroutines();
        ReturnToRest();
        if(hideSelf == true)
        {
            gameObject.SetActive(false);
        }
        else
        {
            StartCoroutine("Shake");
        }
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
        // Inspector toggle: setting test fires one PlayShake and then clears itself.
        if(test)
        {
            test = false;
            PlayShake();
        }
    }

    IEnumerator Shake()
    {
        float elapsed = 0.0f;

        originalPos = transform.localPosition;
        isShaking = true;
        // A random offset into the noise field gives each shake a different curve.
        float randomStart = UnityEngine.Random.Range(-1000.0f, 1000.0f);

        // The loop runs the whole duration, so the damper reaches 0 and the head ends at rest.
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            // The damper holds full strength for the first half, then falls linearly to 0. At
            // percent 0.75, clamp(0.5) = 0.5, so the damper is 0.5; at 1.0 it is 0.
            float damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f);

            // speed sets how far along the noise the shake travels during its run, so a higher
            // speed gives faster jitter.
            float alpha = randomStart + speed * percentComplete;
            float x = Util.Noise.GetNoise(alpha, 0, 0) * 2.0f - 1.0f;
            float y = Util.Noise.GetNoise(0, alpha, 0) * 2.0f - 1.0f;
            x *= magnitude * damper;

            //mirror around 0
            if(originalPos.x > 0f) /* the head is on the right side*/
            {
                // Forcing the sign of x to the head's side keeps it jittering outward and never
                // across the centre.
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
