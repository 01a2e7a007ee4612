/*
 * Plays one FakeTrack against a TrackListener, firing notes slightly ahead of their time.
 */
using Sequencer;
using UnityEngine;

namespace MidiFakeSequencer
{
    internal class PlayedTrack
    {
        private TrackListener listener;
        private int noteIndexToPlay;

        public FakeTrack track { get; private set; }

        public PlayedTrack(FakeTrack track, TrackListener listener)
        {
            this.track = track;
            this.listener = listener;
        }

        public void Update(float currentTime)
        {
            // Fires every note whose realtime falls before currentTime plus the lead; with a lead
            // of 0.5 at 2.0, a note at 2.3 fires and one at 2.6 waits.
            while (noteIndexToPlay < track.noteOns.Length &&
                  currentTime + listener.secondsBeforeNote > track.noteOns[noteIndexToPlay].realtime)
            {
                noteIndexToPlay++;
                listener.Note(currentTime);
            }

            listener.Update(currentTime);
        }
    }
}
