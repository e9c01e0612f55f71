/*
 * Abstract base for Direct3D 11 error exceptions. The error code is carried as the
 * InteropException HResult, and Direct3D11Error casts it back. The one-argument, two-argument and
 * message-less forms pass null for what they lack and chain into the four-argument constructor.
 */
using PaintDotNet.Interop;
using System;

namespace PaintDotNet.Direct3D11
{
    [Serializable]
    public abstract class Direct3D11Exception
        : InteropException
    {
        /// <summary>
        /// The value is whatever HResult holds, whether set at construction or restored during
        /// deserialization.
        /// </summary>
        public Direct3D11Error Direct3D11Error => (Direct3D11Error)HResult;

        internal Direct3D11Exception(Direct3D11Error error)
            : this(error, null, null)
        {
        }

        internal Direct3D11Exception(Direct3D11Error error, string message)
            : this(error, message, null)
        {
        }

        internal Direct3D11Exception(Direct3D11Error error, Exception innerException)
            : this(error, null, innerException)
        {
        }

        /// <summary>
        /// This is the single constructor that reaches InteropException. It passes the error's int
        /// value as the HResult.
        /// </summary>
        internal Direct3D11Exception(Direct3D11Error error, string message, Exception innerException)
            : base(message, innerException, (int)error)
        {
        }

        /// <summary>
        /// This deserialization constructor is needed for the [Serializable] subclasses. The base
        /// restores the stored HResult.
        /// </summary>
        protected Direct3D11Exception(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
