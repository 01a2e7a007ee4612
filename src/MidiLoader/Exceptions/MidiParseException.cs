using System;

namespace MidiLoader.Exceptions
{
    /// <summary>
    /// Thrown on a malformed MIDI file: a wrong chunk id or a file that ends too soon.
    /// </summary>
    public class MidiParseException : Exception
    {
        public MidiParseException(string message) : base(message)
        {

        }
    }
}
