using System.Collections;
using UnityEngine;

public class PerlinShake : MonoBehaviour {

    int shakes;
    Vector3 restPosition;

    /// <summary>
    /// Moves the object by Perlin noise running at speed, by magnitude at most and dying away over
    /// duration, then puts it back. Overlapping shakes share the position held before the first.
    /// </summary>
    public IEnumerator Shake(float duration, float speed, float magnitude) {
        if (shakes++ == 0) {
            restPosition = transform.localPosition;
        }

        float seed = Random.Range(0f, 100f);
        float elapsed = 0f;

        while (elapsed < duration) {
            elapsed += Time.deltaTime;
            float damper = magnitude * (1f - Mathf.Clamp01(elapsed / duration));
            float x = (Mathf.PerlinNoise(seed + elapsed * speed, 0f) * 2f - 1f) * damper;
            float y = (Mathf.PerlinNoise(0f, seed + elapsed * speed) * 2f - 1f) * damper;
            transform.localPosition = restPosition + new Vector3(x, y, 0);
            yield return null;
        }

        if (--shakes == 0) {
            transform.localPosition = restPosition;
        }
    }
}
