/*
 * An exception type for the DxgiError.Unsupported failure. Each public constructor hard-wires that
 * code and forwards the optional message and inner exception to DxgiException, which stores the
 * code as the HResult it reports.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Dxgi
{
    [Serializable]
    public class UnsupportedException
        : DxgiException
    {
        public UnsupportedException()
            : base(DxgiError.Unsupported)
        {
        }

        public UnsupportedException(string? message)
            : base(DxgiError.Unsupported, message)
        {
        }

        public UnsupportedException(Exception? innerException)
            : base(DxgiError.Unsupported, innerException)
        {
        }

        public UnsupportedException(string? message, Exception? innerException)
            : base(DxgiError.Unsupported, message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor: the error code is restored from the serialized base state.
        /// </summary>
        protected UnsupportedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
