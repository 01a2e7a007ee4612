/*
 * Bundles what a track's consumer needs: the track name or alias to follow, how many seconds ahead
 * notes should fire, and the callbacks PlayedTrack calls for each note and each update.
 */
namespace MidiFakeSequencer
{
    public class TrackListener
    {
        public delegate void OnNote(float currentTime);

        public delegate void OnUpdate(float currentTime);

        private OnNote onNote;
        private OnUpdate onUpdate;

        public string trackAliasOrName { get; private set; }
        public float secondsBeforeNote { get; private set; }

        public TrackListener(string trackName, float secondsBeforeNote, OnNote onNote, OnUpdate onUpdate)
        {
            this.trackAliasOrName = trackName;
            this.secondsBeforeNote = secondsBeforeNote;
            this.onNote = onNote;
            this.onUpdate = onUpdate;
        }

        /// <summary>
        /// Binds to a BeatFeatureBehaviour, always using its TRACK_NAME constant and forwarding to
        /// its TryNote and TryUpdate.
        /// </summary>
        public TrackListener(BeatFeatureBehaviour behaviour)
        {
            trackAliasOrName = BeatFeatureBehaviour.TRACK_NAME;
            secondsBeforeNote = behaviour.secondsBeforeNote;
            onNote = behaviour.TryNote;
            onUpdate = behaviour.TryUpdate;
        }

        public void Note(float currentTime)
        {
            onNote(currentTime);
        }

        public void Update(float currentTime)
        {
            onUpdate(currentTime);
        }
    }
}
