/*
 * An exception type for the DxgiError.InvalidCall failure. The four public constructors fix that
 * code and hand the optional message and inner exception to DxgiException, which lets handlers
 * catch this case by type.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Dxgi
{
    [Serializable]
    public class InvalidCallException
        : DxgiException
    {
        public InvalidCallException()
            : base(DxgiError.InvalidCall)
        {
        }

        public InvalidCallException(string? message)
            : base(DxgiError.InvalidCall, message)
        {
        }

        public InvalidCallException(Exception? innerException)
            : base(DxgiError.InvalidCall, innerException)
        {
        }

        public InvalidCallException(string? message, Exception? innerException)
            : base(DxgiError.InvalidCall, message, innerException)
        {
        }

        /// <summary>
        /// Used for deserialization: the error code returns with the base exception state.
        /// </summary>
        protected InvalidCallException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
