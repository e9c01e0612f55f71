/*
 * An exception type for the DxgiError.ModeChanged failure. It is declared internal, so only this
 * assembly can name it. Its constructors fix the code and pass the optional message and inner
 * exception on to DxgiException.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Dxgi
{
    [Serializable]
    internal class ModeChangedException
        : DxgiException
    {
        public ModeChangedException()
            : base(DxgiError.ModeChanged)
        {
        }

        public ModeChangedException(string? message)
            : base(DxgiError.ModeChanged, message)
        {
        }

        public ModeChangedException(Exception? innerException)
            : base(DxgiError.ModeChanged, innerException)
        {
        }

        public ModeChangedException(string? message, Exception? innerException)
            : base(DxgiError.ModeChanged, message, innerException)
        {
        }

        /// <summary>
        /// Restores the exception from serialized data; the error code comes back with the base
        /// state.
        /// </summary>
        protected ModeChangedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
