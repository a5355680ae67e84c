/*
 * Shakes this object's local position with noise that fades out over duration seconds. PlayShake
 * stops any running shake and restores the rest position before starting another, so restarts
 * don't drift. Setting test in the inspector triggers a shake on the next Update.
 */
using System.Collections;
using UnityEngine;
using Util;

public class ButtonShake : MonoBehaviour
{
    public bool test;
    public float duration = 1.5f;
    public float speed = 15f;
    public float magnitude = 4f;

    private Vector3 originalPos;
    private bool isShaking;

    void Start()
    {
       
    }

    public void PlayShake()
    {
        StopAllCoroutines();
        ReturnToRest();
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
        // Game's event system is disabled for the whole duration while the button shakes.
        FindObjectOfType<Game>().DisabaleEventSystem(duration);
        float elapsed = 0.0f;

        // The rest position is captured here. It is accurate only because PlayShake first called
        // ReturnToRest to remove any mid-shake offset.
        originalPos = transform.localPosition;
        isShaking = true;

        // A random starting point makes each shake sample a different stretch of noise.
        float randomStart = Random.Range(-1000.0f, 1000.0f);

        // The loop ends 0.2 seconds early, and the position is then snapped back to rest.
        while (elapsed < duration - 0.2f)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            // The damper stays at 1 for the first half and falls linearly to 0. At 75% done it is
            // 1 - (1.5 - 1) = 0.5.
            float damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f);

            // map noise to [-1, 1]
            float alpha = randomStart + speed * percentComplete;
            float x = Noise.GetNoise(alpha, 0.0, 0.0) * 2.0f - 1.0f;
            float y = Noise.GetNoise(0.0, alpha, 0.0) * 2.0f - 1.0f;

            x *= magnitude * damper;
            y *= magnitude * damper;

            transform.localPosition = new Vector3(x + originalPos.x, y + originalPos.y, originalPos.z);

            yield return null;
        }

        transform.localPosition = originalPos;
        isShaking = false;
    }
}
