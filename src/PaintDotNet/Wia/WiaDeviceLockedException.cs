/*
 * Exception carrying WiaError.DeviceLocked; the four constructors differ only in whether they also
 * pass a message and an inner exception to the WiaException base, which receives the code first.
 */
using System;

namespace PaintDotNet.Wia
{
    internal sealed class WiaDeviceLockedException
        : WiaException
    {
        public WiaDeviceLockedException()
            : base(WiaError.DeviceLocked)
        {
        }

        public WiaDeviceLockedException(string message)
            : base(WiaError.DeviceLocked, message)
        {
        }

        public WiaDeviceLockedException(Exception innerException)
            : base(WiaError.DeviceLocked, innerException)
        {
        }

        public WiaDeviceLockedException(string message, Exception innerException)
            : base(WiaError.DeviceLocked, message, innerException)
        {
        }
    }
}
