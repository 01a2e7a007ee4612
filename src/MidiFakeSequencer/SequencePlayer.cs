using MidiFakeSequencer.Exceptions;
using Sequencer;
using System;
using System.Collections.Generic;

namespace MidiFakeSequencer
{
    /// <summary>
    /// Plays a SequenceAsset to its listeners, each through the track that its alias or name
    /// names.
    /// </summary>
    public class SequencePlayer
    {
        private SequenceAsset asset;
        private List<PlayedTrack> playedTracks = new List<PlayedTrack>();
        private bool started;

        public SequencePlayer(SequenceAsset asset)
        {
            this.asset = asset;
        }

        public void AddListener(TrackListener listener)
        {
            playedTracks.Add(new PlayedTrack(FindTrack(listener.trackAliasOrName), listener));
        }

        /// <summary>
        /// An alias in trackNamesAliases stands for its original name. A name with no track throws.
        /// </summary>
        public FakeTrack FindTrack(string aliasOrName)
        {
            string name = aliasOrName;
            foreach (SequenceAsset.TrackNameAlias alias in asset.trackNamesAliases)
            {
                if (alias.alias == aliasOrName)
                    name = alias.original;
            }

            FakeTrack track = Array.Find(asset.tracks, t => t.name == name);
            if (track == null)
                throw new FakeSequencerException("No track named " + aliasOrName + " in the sequence.");

            return track;
        }

        public void Start()
        {
            started = true;
        }

        /// <summary>
        /// Moves every played track on to currentTime, which is negative during the lead-in.
        /// </summary>
        public void Update(float currentTime)
        {
            if (!started)
                return;

            foreach (PlayedTrack playedTrack in playedTracks)
                playedTrack.Update(currentTime);
        }
    }
}
