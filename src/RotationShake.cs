/*
 * Jitters the angle randomly within ±power/2 each frame; when decreasingPower is set, power falls
 * linearly to zero over duration. Example: power 4 over duration 0.5 loses 8 per second.
 */
using UnityEngine;

public class RotationShake : CameraShake {
    private float power;
    private float powerOffset;
    private bool decreasingPower;

    public RotationShake(float power, float duration, bool decreasingPower) {
        this.power = power;
        this.duration = duration;
        this.decreasingPower = decreasingPower;

        powerOffset = power / duration;
    }

    public override void UpdateShake() {
        duration -= Time.deltaTime;
        if (decreasingPower) {
            power -= powerOffset * Time.deltaTime;
        }

        angleOffset = Random.Range(-power / 2, power / 2);
    }
}
