/*
 * Fades the camera background saturation toward a target set by the feature factor while gameplay
 * runs, and each frame rewrites the background hue from GlobalHue. UpdateTargetSaturation starts a
 * new one-second fade whenever currentFactor changes. UpdateCurrentSaturation steps along that
 * fade, and UpdateCameraHueAndSaturation writes the result. The three run in that order on each
 * Update.
 */
using UnityEngine;
using Utils;

public class CameraBackgroundColorTapFeatureBehaviour : TresholdedTapFeatureBehaviour {
        private const float CHANGE_DURATION = 1.0f;

        [Header("Satur. = base + multPower * factor")]
        public float multiplierPower = 0.2f;

        Camera camera;

        /// <summary>
        /// Rest saturation: taken from the song's base background color when a song is loaded,
        /// otherwise from the camera's own background color.
        /// </summary>
        float baseCameraSaturation;

        float previousSaturation;
        float currentSaturation;
        float targetSaturation;

        float lastChangeTime;
        float lastFactor;

        void Start() {
            camera = Camera.main;

            if (CurrentSong.info != null) {
                baseCameraSaturation = HSVColor.FromColor(CurrentSong.info.baseBackgroundColor).saturation;
            } else {
                baseCameraSaturation = HSVColor.FromColor(camera.backgroundColor).saturation;
            }
            previousSaturation = currentSaturation = targetSaturation = baseCameraSaturation;
        }

        void Update() {
            UpdateColor();
        }

        void UpdateColor() {
            if (GameplayBehaviour.Get.started) {
                // The target is recomputed only when currentFactor changes, so a change in active
                // alone does not start a fade.
                if (currentFactor != lastFactor) {
                    UpdateTargetSaturation();
                }

                if (currentSaturation != targetSaturation) {
                    UpdateCurrentSaturation();
                }

                UpdateCameraHueAndSaturation();
            }
        }

        void UpdateTargetSaturation() {
            lastFactor = currentFactor;
            // Every fade, a retarget mid-fade included, starts from the current saturation.
            previousSaturation = currentSaturation;

            if (active) {
                targetSaturation = baseCameraSaturation + multiplierPower * currentFactor;
            } else {
                targetSaturation = baseCameraSaturation;
            }

            lastChangeTime = Time.time;
        }

        void UpdateCurrentSaturation() {
            // Fraction of the fade elapsed; Mathf.Lerp clamps it to 0..1. Example: previous 0.3,
            // target 0.5 and 0.25 s since the change give 0.3 + 0.2 * 0.25 = 0.35.
            float valueFactor = (Time.time - lastChangeTime) / CHANGE_DURATION;

            currentSaturation = Mathf.Lerp(previousSaturation, targetSaturation, valueFactor);
        }

        /// <summary>
        /// Only hue and saturation are replaced; the background's current value (brightness) is
        /// kept.
        /// </summary>
        void UpdateCameraHueAndSaturation() {
            HSVColor calculatedColor = HSVColor.FromColor(camera.backgroundColor);
            calculatedColor.hue = GlobalHue.currentBackgroundHue;
            calculatedColor.saturation = currentSaturation;
            camera.backgroundColor = calculatedColor.ToColor();
        }
}
