/*
 * An exception type for the DxgiError.DeviceReset failure. Each of the four public constructors
 * hard-wires that code and forwards the optional message and inner exception to DxgiException, so
 * handlers can catch resets by type.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Dxgi
{
    [Serializable]
    public class DeviceResetException
        : DxgiException
    {
        public DeviceResetException()
            : base(DxgiError.DeviceReset)
        {
        }

        public DeviceResetException(string? message)
            : base(DxgiError.DeviceReset, message)
        {
        }

        public DeviceResetException(Exception? innerException)
            : base(DxgiError.DeviceReset, innerException)
        {
        }

        public DeviceResetException(string? message, Exception? innerException)
            : base(DxgiError.DeviceReset, message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor: the error code comes back from the serialized base state.
        /// </summary>
        protected DeviceResetException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
