/*
 * Starts a brief, decaying SimpleShake on each correct tap, stronger with a higher factor; with
 * the defaults and factor 1 the power is 0.2 + 0.2 = 0.4.
 */
using UnityEngine;

public class CameraShakesBehaviour : TresholdedTapFeatureBehaviour {
    [Header("Power = base + multPower * factor")]
    public float baseShakePower = 0.2f;
    public float multiplierPower = 0.2f;

    protected override void OnCorrectTap() {
        ShakeControl.Shake(new SimpleShake(
            baseShakePower + multiplierPower * currentFactor,
            0.05f, true)
        );
    }
}
