/*
 * Exception for WiaError.LampOff; all four constructors forward this code to WiaException, adding
 * nothing, a message, an inner exception, or a message with an inner exception.
 */
using System;

namespace PaintDotNet.Wia
{
    internal sealed class WiaLampOffException
        : WiaException
    {
        public WiaLampOffException()
            : base(WiaError.LampOff)
        {
        }

        public WiaLampOffException(string message)
            : base(WiaError.LampOff, message)
        {
        }

        public WiaLampOffException(Exception innerException)
            : base(WiaError.LampOff, innerException)
        {
        }

        public WiaLampOffException(string message, Exception innerException)
            : base(WiaError.LampOff, message, innerException)
        {
        }
    }
}
