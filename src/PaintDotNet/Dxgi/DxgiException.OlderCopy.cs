/*
 * The serializable abstract base for the DXGI exception types. Its constructors are internal, so
 * only code in this assembly can subclass it. All of them chain to one constructor, which passes
 * the error code to InteropException as an int.
 */
using PaintDotNet.Interop;
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Dxgi
{
    [Serializable]
    public abstract class DxgiException : InteropException
    {
        /// <summary>
        /// Reads the stored HResult back as a DxgiError, so the code passed to the constructor
        /// round-trips through the int.
        /// </summary>
        public DxgiError DxgiError => (DxgiError)HResult;

        internal DxgiException(DxgiError error)
            : this(error, null, null)
        {
        }

        internal DxgiException(DxgiError error, string? message)
            : this(error, message, null)
        {
        }

        internal DxgiException(DxgiError error, Exception? innerException)
            : this(error, null, innerException)
        {
        }

        /// <summary>
        /// Every other constructor ends here, with null standing in for any message or inner
        /// exception it was not given.
        /// </summary>
        internal DxgiException(DxgiError error, string? message, Exception? innerException)
            : base(message, innerException, (int)error)
        {
        }

        protected DxgiException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
