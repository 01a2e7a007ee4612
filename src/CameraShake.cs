/*
 * Base shake: ShakeControl sums the offsets of live shakes each frame and drops a shake once its
 * duration reaches zero or below.
 */
using UnityEngine;

public class CameraShake {
    public Vector2 positionOffset = new Vector2(0f, 0f);
    public float angleOffset = 0;
    public float scaleOffset = 0;
    public float duration = 0;

    public virtual void UpdateShake() { }

    public bool HasEnded() {
        return duration <= 0;
    }
}
