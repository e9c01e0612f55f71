/*
 * Exception for the WIA no-device-available error: each constructor passes
 * WiaError.NoDeviceAvailable to the WiaException base, along with a message, an inner exception,
 * both, or neither, so the code depends only on the type.
 */
using System;

namespace PaintDotNet.Wia
{
    internal sealed class WiaNoDeviceAvailableException
        : WiaException
    {
        public WiaNoDeviceAvailableException()
            : base(WiaError.NoDeviceAvailable)
        {
        }

        public WiaNoDeviceAvailableException(string message)
            : base(WiaError.NoDeviceAvailable, message)
        {
        }

        public WiaNoDeviceAvailableException(Exception innerException)
            : base(WiaError.NoDeviceAvailable, innerException)
        {
        }

        public WiaNoDeviceAvailableException(string message, Exception innerException)
            : base(WiaError.NoDeviceAvailable, message, innerException)
        {
        }
    }
}
