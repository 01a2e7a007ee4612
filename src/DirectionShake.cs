/*
 * Moves the offset in a straight line to destination over durationTo seconds, then back the same
 * distance over durationFrom seconds, at a constant speed in each phase.
 */
using UnityEngine;

public class DirectionShake : CameraShake {
    private Vector2 offsetTo;
    private Vector2 offsetFrom;
    private float durationTo;

    private bool reached;

    public DirectionShake(Vector2 destination, float durationTo, float durationFrom) {
        this.durationTo = durationTo;
        this.duration = durationTo + durationFrom;

        // Per-second velocities; both durations are divisors. Example: destination (1, 0),
        // durationTo 0.1 and durationFrom 0.2 give (10, 0) out, (-5, 0) back and a total duration
        // of 0.3.
        this.offsetTo = destination / durationTo;
        this.offsetFrom = -destination / durationFrom;
    }

    public override void UpdateShake() {
        duration -= Time.deltaTime;

        if (!reached) {
            positionOffset += offsetTo * Time.deltaTime;
            durationTo -= Time.deltaTime;

            if (durationTo <= 0) {
                reached = true;
            }
        } else {
            positionOffset += offsetFrom * Time.deltaTime;
        }
    }
}
