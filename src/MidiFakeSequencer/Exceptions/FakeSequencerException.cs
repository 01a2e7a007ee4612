/*
 * Exception type for errors raised by the fake sequencer, carrying only a message.
 */
using System;

namespace MidiFakeSequencer.Exceptions
{
    public class FakeSequencerException : Exception
    {
        public FakeSequencerException(string message) : base(message)
        {

        }
    }
}
