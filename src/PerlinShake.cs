using System.Collections;
using UnityEngine;

/// <summary>
/// Perlin-noise shake of a prop around its resting local position. PlayShake is the light shake of
/// every cut and uses the fields as set; PlayShakeLose is the stronger and longer shake of a loss.
/// The prop always ends where it started, even when a new shake interrupts a running one. A prop
/// that is tweening is not shaken, and a tween that starts during a shake ends it, so the prop
/// ends where its tween puts it.
/// </summary>
public class PerlinShake : MonoBehaviour {
    public bool test;
    public float duration = .5f;
    public float speed = 1.0f;
    public float magnitude = .1f;

    float shakeDuration;
    float shakeSpeed;
    float shakeMagnitude;
    bool isShaking;
    Vector3 restPosition;

    public void PlayShake() {
        BeginShake(magnitude, duration, speed);
    }

    public void PlayShakeLose() {
        BeginShake(.4f, .6f, 9f);
    }

    void BeginShake(float shakeMagnitude, float shakeDuration, float shakeSpeed) {
        if (LeanTween.isTweening(gameObject))
            return;
        StopAllCoroutines();
        ReturnToRest();
        this.shakeMagnitude = shakeMagnitude;
        this.shakeDuration = shakeDuration;
        this.shakeSpeed = shakeSpeed;
        if (gameObject.activeInHierarchy) {
            StartCoroutine("Shake");
        }
    }

    void Update() {
        if (test) {
            test = false;
            PlayShake();
        }
    }

    void OnDisable() {
        ReturnToRest();
    }

    /// <summary>
    /// Puts back the rest position of a shake that was cut short.
    /// </summary>
    void ReturnToRest() {
        if (isShaking) {
            transform.localPosition = restPosition;
            isShaking = false;
        }
    }

    IEnumerator Shake() {
        float elapsed = 0.0f;
        restPosition = transform.localPosition;
        isShaking = true;
        float randomStart = Random.Range(-1000.0f, 1000.0f);

        while (elapsed < shakeDuration && !LeanTween.isTweening(gameObject)) {
            elapsed += Time.deltaTime;
            float percentComplete = elapsed / shakeDuration;
            // Full strength for the first half, then fading to zero at the end.
            float damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f);
            float alpha = randomStart + shakeSpeed * percentComplete;
            float x = Util.Noise.GetNoise(alpha, 0.0, 0.0) * 2.0f - 1.0f;
            float y = Util.Noise.GetNoise(0.0, alpha, 0.0) * 2.0f - 1.0f;

            transform.localPosition = new Vector3(restPosition.x + x * shakeMagnitude * damper,
                restPosition.y + y * shakeMagnitude * damper, restPosition.z);
            yield return null;
        }

        transform.localPosition = restPosition;
        isShaking = false;
    }
}
