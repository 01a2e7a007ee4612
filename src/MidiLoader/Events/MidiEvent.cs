namespace MidiLoader.Events
{
    /// <summary>
    /// An event of a track; absoluteTime counts ticks from the track's start.
    /// </summary>
    public abstract class MidiEvent
    {
        public ulong absoluteTime;

        public override string ToString()
        {
            return GetType().Name + " at tick " + absoluteTime;
        }
    }
}
