/*
 * An exception type for the DxgiError.DeviceRemoved failure. Each public constructor supplies that
 * error code and forwards the optional message and inner exception to DxgiException, which stores
 * the code for the DxgiError property.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Dxgi
{
    [Serializable]
    public class DeviceRemovedException
        : DxgiException
    {
        public DeviceRemovedException()
            : base(DxgiError.DeviceRemoved)
        {
        }

        public DeviceRemovedException(string? message)
            : base(DxgiError.DeviceRemoved, message)
        {
        }

        public DeviceRemovedException(Exception? innerException)
            : base(DxgiError.DeviceRemoved, innerException)
        {
        }

        public DeviceRemovedException(string? message, Exception? innerException)
            : base(DxgiError.DeviceRemoved, message, innerException)
        {
        }

        /// <summary>
        /// Used when deserializing: the stored state, including the error code, is read back
        /// through the base constructors.
        /// </summary>
        protected DeviceRemovedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
