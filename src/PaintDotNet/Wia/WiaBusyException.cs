/*
 * Exception for the WIA busy error: all four constructors pass WiaError.Busy to the WiaException
 * base, adding an optional message, an inner exception, or both.
 */
using System;

namespace PaintDotNet.Wia
{
    internal sealed class WiaBusyException
        : WiaException
    {
        public WiaBusyException()
            : base(WiaError.Busy)
        {
        }

        public WiaBusyException(string message)
            : base(WiaError.Busy, message)
        {
        }

        public WiaBusyException(Exception innerException)
            : base(WiaError.Busy, innerException)
        {
        }

        public WiaBusyException(string message, Exception innerException)
            : base(WiaError.Busy, message, innerException)
        {
        }
    }
}
