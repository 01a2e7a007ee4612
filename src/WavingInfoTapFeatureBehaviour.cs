/*
 * The wave amplitude is currentFactor times amplitude while active, and 0 otherwise: a factor of 2
 * and an amplitude of 1.5 give 3.
 */
using UnityEngine;

public class WavingInfoTapFeatureBehaviour : TresholdedTapFeatureBehaviour
{
    [Header("wave amplitude = amplitude * factor")]
    public float amplitude = 1f;

    public float calculatedAmplitude {
        get {
            if (active)
                return currentFactor * amplitude;
            else
                return 0f;
        }
    }
}
