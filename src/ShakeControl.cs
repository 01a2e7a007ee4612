/*
 * Combines camera shakes: the static Shake calls add to the list of the last instance to run
 * Awake. Each Update sums the offsets of live shakes into this transform's local position and z
 * rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShakeControl : MonoBehaviour {
    /// <summary>
    /// Set in Awake; Shake must not be called before an instance has run Awake.
    /// </summary>
    private static ShakeControl instance;

    private List<CameraShake> shakes;
    private Vector2 positionOffsetSum;
    private float angleOffsetSum;

    private void Awake() {
        instance = this;

        shakes = new List<CameraShake>();
    }

    private void Update() {
        if (shakes.Count > 0) {
            positionOffsetSum = new Vector2(0f, 0f);
            angleOffsetSum = 0;

            // Iterates backwards so RemoveAt does not skip entries. An ended shake is removed
            // before updating, so one that ends during UpdateShake still counts for that frame.
            for (int i = shakes.Count - 1; i >= 0; i--) {
                var shake = shakes[i];

                if (shake.HasEnded()) {
                    shakes.RemoveAt(i);
                    continue;
                }

                shake.UpdateShake();

                positionOffsetSum += shake.positionOffset;
                angleOffsetSum += shake.angleOffset;
            }

            // When every remaining shake has ended, the zeroed sums are written, returning the
            // transform to its origin; after that the list is empty and Update stops writing.
            transform.localPosition = positionOffsetSum;
            transform.localRotation = Quaternion.Euler(0f, 0f, angleOffsetSum);
        }
    }

    public static void Shake(CameraShake newShake) {
        Shake(newShake, false, false);
    }

    public static void Shake(CameraShake newShake, bool removeType) {
        Shake(newShake, removeType, false);
    }

    public static void Shake(CameraShake newShake, bool removeType, bool removeAll) {
        if (removeAll) {
            instance.shakes.Clear();
        } else if (removeType) {
            for (int i = instance.shakes.Count - 1; i >= 0; i--) {
                // Matches exact runtime types only, not subclasses.
                if (instance.shakes[i].GetType() == newShake.GetType()) {
                    instance.shakes.RemoveAt(i);
                }
            }
        }

        instance.shakes.Add(newShake);
    }
}
