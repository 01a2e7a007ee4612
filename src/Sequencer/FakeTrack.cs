using System;

namespace Sequencer
{
    [Serializable]
    public class FakeNoteOn
    {
        /// <summary>
        /// Seconds from the start of the song.
        /// </summary>
        public float realtime;
    }

    [Serializable]
    public class FakeTrack
    {
        public string name;
        public FakeNoteOn[] noteOns;
    }
}
