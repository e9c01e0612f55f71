/*
 * Exception carrying WiaError.Offline; its four constructors forward that code to WiaException,
 * differing only in whether a message, an inner exception, or both are also passed along.
 */
using System;

namespace PaintDotNet.Wia
{
    internal sealed class WiaOfflineException
        : WiaException
    {
        public WiaOfflineException()
            : base(WiaError.Offline)
        {
        }

        public WiaOfflineException(string message)
            : base(WiaError.Offline, message)
        {
        }

        public WiaOfflineException(Exception innerException)
            : base(WiaError.Offline, innerException)
        {
        }

        public WiaOfflineException(string message, Exception innerException)
            : base(WiaError.Offline, message, innerException)
        {
        }
    }
}
