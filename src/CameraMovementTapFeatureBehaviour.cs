/*
 * While the feature is active with a nonzero factor, sways the object along local x around its
 * starting position; otherwise it holds the object at that position.
 */
using UnityEngine;
using Utils;

public class CameraMovementTapFeatureBehaviour : TresholdedTapFeatureBehaviour {
        private Vector3 startPosition;

        protected override void Awake() {
            base.Awake();

            startPosition = transform.localPosition;
        }

        void Update() {
            if (active && currentFactor != 0) {
                // PingPong over 0..2, shifted to -1..1; the magnitude feeds the easing and the
                // sign picks the side. Example: Time.time 0.5 gives -0.5, so the eased offset is
                // applied to the left.
                var calculatedPosition = Mathf.PingPong(Time.time, 2) - 1;
                var further = Easing.Ease(Easing.EaseType.OutSine, 0, currentFactor, Mathf.Abs(calculatedPosition));
                if (calculatedPosition < 0f) {
                    further = -further;
                }

                transform.localPosition = new Vector3(startPosition.x + further, startPosition.y, startPosition.z);
            } else {
                transform.localPosition = startPosition;
            }
        }
}
