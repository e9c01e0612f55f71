/*
 * An exception type for one DXGI failure. Each public constructor fixes the error code to
 * DxgiError.DeviceHung and passes any message and inner exception on to DxgiException, so callers
 * can catch this case by its type.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Dxgi
{
    [Serializable]
    public class DeviceHungException
        : DxgiException
    {
        public DeviceHungException()
            : base(DxgiError.DeviceHung)
        {
        }

        public DeviceHungException(string? message)
            : base(DxgiError.DeviceHung, message)
        {
        }

        public DeviceHungException(Exception? innerException)
            : base(DxgiError.DeviceHung, innerException)
        {
        }

        public DeviceHungException(string? message, Exception? innerException)
            : base(DxgiError.DeviceHung, message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor: the error code is restored with the base exception state
        /// instead of being set from the constant.
        /// </summary>
        protected DeviceHungException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
