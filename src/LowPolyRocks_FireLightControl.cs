/*
 * Flickers the attached Light by reading Perlin noise along time and mapping the 0..1 result
 * between the minimum and maximum intensity.
 */
using UnityEngine;

public class LowPolyRocks_FireLightControl : MonoBehaviour
{
    [Range(0f, 8f)]
    public float minIntensity = 1.5f;
    [Range(0f, 8f)]
    public float maxIntensity = 2.5f;

    private Light fireLight;
    private float randomValue;

    void Start()
    {
        fireLight = GetComponent<Light>();
        // A random noise row for each instance keeps several fires from flickering in sync.
        randomValue = Random.Range(0f, 65000f);
    }
    void Update()
    {
        float noise = Mathf.PerlinNoise(randomValue, Time.time);
        fireLight.intensity = Mathf.Lerp(minIntensity, maxIntensity, noise);
    }
}
