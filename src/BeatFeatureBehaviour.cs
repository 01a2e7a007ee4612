/*
 * Base for drum-track features driven by note timing. TryUpdate and TryNote forward to the
 * abstract handlers only while the feature is active. secondsBeforeNote gives each subclass its
 * own lead time before a note.
 */
using MidiFakeSequencer;
using UnityEngine;

public abstract class BeatFeatureBehaviour : FeatureBehaviour {
    public const string TRACK_NAME = "Drum";

    public abstract float secondsBeforeNote { get; }

    public void TryUpdate(float currentTime) {
        if (active) {
            OnUpdate(currentTime);
        }
    }

    public abstract void OnUpdate(float currentTime);

    public void TryNote(float currentTime) {
        if (active) {
            OnNote(currentTime);
        }
    }

    public abstract void OnNote(float currentTime);

    public TrackListener ConstructListener() {
        return new TrackListener(this);
    }
}
