/*
 * Turns key presses and new touches into drum taps. Before gameplay starts, a tap only plays the
 * drum at full pitch. During unpaused play, Tap notifies every tap feature found at Awake and asks
 * the ring spawner to accept a ring. It then runs either the correct path (accuracy, score,
 * feedback, volume up) or the incorrect one (ring rejection, feedback, volume down, score penalty
 * only above zero points).
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(AudioSource))]
public class DrumController : MonoBehaviour {
    public delegate void OnCorrectTap();
    public static event OnCorrectTap onCorrectTap;

    public delegate void OnIncorrectTap();
    public static event OnIncorrectTap onIncorrectTap;

    public float randomPitchOffset = 0.06f;
    public float incorrectTapPitchOffset = 0.02f;

    private Animator animator;
    private AudioSource source;
    private RingsSpawnerBeatFeatureBehaviour ringsSpawnerBehaviour;
    private TapFeatureBehaviour[] tapFeatures;

    private void Awake() {
        animator = GetComponent<Animator>();
        source = GetComponent<AudioSource>();
        ringsSpawnerBehaviour = FindObjectOfType<RingsSpawnerBeatFeatureBehaviour>();
        tapFeatures = FindObjectsOfType<TapFeatureBehaviour>();

        if (CurrentSong.info != null) {
            var difficultyInfo = DifficultiesListBehaviour.LoadInfoFromInt(CurrentSong.difficulty);
            foreach (TapFeatureBehaviour tapFeature in tapFeatures) {
                // Only thresholded features take the difficulty multiplier, and only when a song
                // is loaded.
                if (tapFeature is TresholdedTapFeatureBehaviour) {
                    (tapFeature as TresholdedTapFeatureBehaviour).difficultyFactor = difficultyInfo.featuresFactorsMultiplier;
                }
            }
        }

        Input.multiTouchEnabled = true;
    }

    private void Update() {
        if (!GameplayBehaviour.Get.started) {
            if (AnyKeyOrFingerPressedDown()) {
                PlayTapDrumAnimationAndSound(1);
            }
        } else {
            if (!GameplayBehaviour.Get.paused && AnyKeyOrFingerPressedDown()) {
                Tap();
            }
        }
    }

    private bool AnyKeyOrFingerPressedDown() {
        // Escape does not count as a tap.
        if (Input.anyKeyDown && !Input.GetKeyDown(KeyCode.Escape)) {
            return true;
        }

        if (Input.touchCount > 0) {
            foreach (Touch touch in Input.touches) {
                // Only touches that began this frame count, so a held finger taps once.
                if (touch.phase == TouchPhase.Began) {
                    return true;
                }
            }
        }

        return false;
    }

    public void ForceTap() {
        Tap();
    }

    private void Tap() {
        // Every tap reaches AnyTap before the ring is judged.
        SendOnAnyTap();

        var ring = ringsSpawnerBehaviour.TryToAcceptRing();
        if (ring != null) {
            float accuracy = CalculateAccuracy(ring.secondsLeft);
            TapCorrect(accuracy);

            Score.CorrectHitEffect(accuracy);
            SendOnCorrectTap();
        } else {
            ringsSpawnerBehaviour.TryToRejectRing();
            TapIncorrect();

            // The score penalty and the incorrect-tap notice to features apply only when points
            // are above zero; the sound, animation and volume drop happen regardless.
            if (Score.points > 0) {
                Score.IncorrectHitEffect();
                SendOnIncorrectTap();
            }
        }
    }

    private float CalculateAccuracy(float secondsLeft) {
        // Accepted rings have secondsLeft below 2 * tapTolerance. Accuracy peaks at 1 when
        // secondsLeft equals tapTolerance and falls linearly to 0 at 0 and at 2 * tapTolerance.
        // Example: tolerance 0.2 and secondsLeft 0.1 give offset -0.5 and accuracy 0.5.
        float offsetFromCenter = (secondsLeft - ringsSpawnerBehaviour.tapTolerance) / ringsSpawnerBehaviour.tapTolerance;
        return 1 - Mathf.Abs(offsetFromCenter);
    }

    private void TapCorrect(float accuracy) {
        PlayTapDrumAnimationAndSound(accuracy);

        if (onCorrectTap != null) {
            onCorrectTap();
        }

        GameplayBehaviour.Get.VolumeUp();
    }

    private void PlayTapDrumAnimationAndSound(float accuracy) {
        animator.SetTrigger("tapCorrect");

        // Pitch maps accuracy 0..1 onto 0.8..1.2; accuracy 0.5 gives 1.0, and the pre-start taps
        // at 1 give 1.2.
        source.pitch = 0.8f + 0.4f * Mathf.Clamp(accuracy, 0, 1);
        source.Play();
    }

    private void TapIncorrect() {
        animator.SetTrigger("tapIncorrect");

        // Random pitch in [1 - r - i, 1 + r - i]; the defaults give 0.92 to 1.04.
        source.pitch = 1 - randomPitchOffset + (2 * (Random.value * randomPitchOffset)) - incorrectTapPitchOffset;
        source.Play();

        if (onIncorrectTap != null) {
            onIncorrectTap();
        }

        GameplayBehaviour.Get.VolumeDown();
    }

    private void SendOnAnyTap() {
        foreach (TapFeatureBehaviour tapFeature in tapFeatures) {
            tapFeature.AnyTap();
        }
    }

    private void SendOnCorrectTap() {
        foreach (TapFeatureBehaviour tapFeature in tapFeatures) {
            tapFeature.CorrectTap();
        }
    }

    private void SendOnIncorrectTap() {
        foreach (TapFeatureBehaviour tapFeature in tapFeatures) {
            tapFeature.IncorrectTap();
        }
    }
}
