/*
 * Serializable Unity asset that stores a sequence's FakeTracks together with alias-to-original
 * pairs for track names.
 */
using MidiLoader.Events.Meta;
using MidiLoader.Parser;
using Sequencer;
using System;
using UnityEngine;

namespace MidiFakeSequencer
{
    [Serializable]
    public class SequenceAsset : ScriptableObject
    {
        [Serializable]
        public class TrackNameAlias
        {
            public string alias;
            public string original;
        }

        public TrackNameAlias[] trackNamesAliases;
        public FakeTrack[] tracks;
    }
}
