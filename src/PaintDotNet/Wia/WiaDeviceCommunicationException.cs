/*
 * Reports the WIA device-communication error: every constructor fixes the code as
 * WiaError.DeviceCommunication and hands it to the WiaException base, with no message, a message,
 * an inner exception, or both.
 */
using System;

namespace PaintDotNet.Wia
{
    internal sealed class WiaDeviceCommunicationException
        : WiaException
    {
        public WiaDeviceCommunicationException()
            : base(WiaError.DeviceCommunication)
        {
        }

        public WiaDeviceCommunicationException(string message)
            : base(WiaError.DeviceCommunication, message)
        {
        }

        public WiaDeviceCommunicationException(Exception innerException)
            : base(WiaError.DeviceCommunication, innerException)
        {
        }

        public WiaDeviceCommunicationException(string message, Exception innerException)
            : base(WiaError.DeviceCommunication, message, innerException)
        {
        }
    }
}
