/*
 * Moves the offset each frame to a random point in a circle of radius power; with decreasingPower
 * the radius shrinks linearly to zero over duration. Example: power 0.4 over 0.05 s loses 8 per
 * second.
 */
using UnityEngine;

public class SimpleShake : CameraShake {
    private float power;
    private float powerOffset;
    private bool decreasingPower;

    public SimpleShake(float power, float duration, bool decreasingPower) {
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

        positionOffset = Random.insideUnitCircle * power;
    }
}
