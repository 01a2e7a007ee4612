/*
 * Spawns rings on drum notes and judges taps against them. rings holds live rings in spawn order.
 * OnUpdate animates them and moves expired ones from the front into a reuse queue, which Spawn
 * draws on before instantiating. That front-only removal relies on spawn order matching expiry
 * order. DrumController calls TryToAcceptRing and TryToRejectRing, which mark a ring's state by
 * timing windows of 2 and 3 times tapTolerance.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(WavingInfoTapFeatureBehaviour))]
public class RingsSpawnerBeatFeatureBehaviour : BeatFeatureBehaviour {
    public Ring.RingInfo ringInfo;
    public GameObject ringPrefab;

    private WavingInfoTapFeatureBehaviour wavingInfo;
    private List<Ring> rings = new List<Ring>();
    private Queue<Ring> ringsToBeReused = new Queue<Ring>();

    public override float secondsBeforeNote {
        get { return ringInfo.animDuration; }
    }

    public float tapTolerance {
        get { return ringInfo.tapTolerance; }
    }

    private void Awake() {
        // Tolerance comes from the difficulty even without a song; the animation duration and
        // color are set only when CurrentSong.info exists.
        var difficultyInfo = DifficultiesListBehaviour.LoadInfoFromInt(CurrentSong.difficulty);
        ringInfo.tapTolerance = difficultyInfo.tapTolerance;
        wavingInfo = GetComponent<WavingInfoTapFeatureBehaviour>();

        if (ringPrefab == null) {
            TryToFindRingPrefab();
        }

        if (CurrentSong.info != null) {
            // Example: a song duration of 1.2 with multiplier 0.8 gives 0.96 s.
            ringInfo.animDuration = CurrentSong.info.ringAnimationDuration * difficultyInfo.ringAnimationDurationMultiplier;
            ringInfo.normal.color = CurrentSong.info.baseRingColor;
        }
    }

    private void TryToFindRingPrefab() {
        string path = "Rings/Ring";
        ringPrefab = Resources.Load<GameObject>(path);
        // A prefab without a Renderer is refused, since Spawn reads one from each ring object.
        if (ringPrefab == null || ringPrefab.GetComponent<Renderer>() == null) {
            throw new System.Exception("Couldn't find proper ring prefab! Path: " + path);
        }
    }

    public override void OnNote(float currentTime) {
        Spawn(currentTime);
    }

    public override void OnUpdate(float currentTime) {
        foreach (Ring ring in rings) {
            ring.UpdateAnimation(currentTime);
        }

        // Only expired rings at the front are removed; the loop stops at the first ring with time
        // left.
        while (rings.Count > 0) {
            if (rings[0].secondsLeft <= 0) {
                rings[0].Hide();
                ringsToBeReused.Enqueue(rings[0]);
                rings.RemoveAt(0);
                continue;
            }

            break;
        }
    }

    public Ring TryToAcceptRing() {
        var ring = GetNextAcceptableRing();
        if (ring != null) {
            ring.state = Ring.State.ACCEPTED;
        }

        return ring;
    }

    public Ring TryToRejectRing() {
        var ring = GetNextRejectableRing();
        if (ring != null) {
            ring.state = Ring.State.REJECTED;
        }

        return ring;
    }

    private Ring GetNextAcceptableRing() {
        // Only the oldest NORMAL ring is checked; if it is not yet inside 2*tapTolerance, later
        // rings are not hit.
        for (int i = 0; i < rings.Count; i++) {
            if (rings[i].state == Ring.State.NORMAL) {
                if (rings[i].secondsLeft < 2 * tapTolerance) {
                    return rings[i];
                }

                return null;
            }
        }

        return null;
    }

    private Ring GetNextRejectableRing() {
        // Only the front ring is considered. It qualifies in any state other than REJECTED when
        // within 3 * tapTolerance, a wider window than the one for acceptance.
        if (rings.Count == 0 || rings[0].state == Ring.State.REJECTED) {
            return null;
        }

        if (rings[0].secondsLeft < 3 * tapTolerance) {
            return rings[0];
        }

        return null;
    }

    private void Spawn(float currentTime) {
        Renderer renderer;
        Ring ring;

        if (ringsToBeReused.Count == 0) {
            GameObject obj = Instantiate(ringPrefab);
            obj.transform.parent = transform;

            renderer = obj.GetComponent<Renderer>();

            ring = new Ring();
            ring.InitializeValues(currentTime, ringInfo, wavingInfo.calculatedAmplitude, renderer);
        } else {
            ring = ringsToBeReused.Dequeue();
            renderer = ring.renderer;

            ring.Show();
            // A reused ring already holds its renderer, so null is passed in its place.
            ring.InitializeValues(currentTime, ringInfo, wavingInfo.calculatedAmplitude, null);
        }

        // Later spawns sit slightly further along z, giving overlapping rings distinct depths.
        // Example: currentTime 100 gives -0.9999.
        float offset = -1.0f + (0.000001f * currentTime);
        renderer.transform.localPosition = new Vector3(renderer.transform.localPosition.x, renderer.transform.localPosition.y, offset);

        rings.Add(ring);
    }
}
