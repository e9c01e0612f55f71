/*
 * Abstract base for Direct3D error exceptions. The error code is stored as the exception's HResult
 * through InteropException and read back as a typed Direct3DError. The three shorter constructors
 * fill in a null message or inner exception and funnel into the four-argument one, which is the
 * only path that hands the code to the base.
 */
using PaintDotNet.Interop;
using System;

namespace PaintDotNet.Direct3D
{
    [Serializable]
    public abstract class Direct3DException
        : InteropException
    {
        /// <summary>
        /// This cast reads back whatever HResult holds: the code passed at construction, or the
        /// value restored by the serialization constructor.
        /// </summary>
        public Direct3DError Direct3DError => (Direct3DError)HResult;

        internal Direct3DException(Direct3DError error)
            : this(error, null, null)
        {
        }

        internal Direct3DException(Direct3DError error, string message)
            : this(error, message, null)
        {
        }

        internal Direct3DException(Direct3DError error, Exception innerException)
            : this(error, null, innerException)
        {
        }

        /// <summary>
        /// The error is converted to its int value and passed as InteropException's HResult
        /// argument, after the message and inner exception.
        /// </summary>
        internal Direct3DException(Direct3DError error, string message, Exception innerException)
            : base(message, innerException, (int)error)
        {
        }

        /// <summary>
        /// This deserialization constructor lets a [Serializable] subclass be rebuilt. The HResult
        /// is restored by the base from the serialized data.
        /// </summary>
        protected Direct3DException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
