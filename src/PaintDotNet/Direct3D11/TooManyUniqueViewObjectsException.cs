/*
 * Direct3D 11 exception tied to Direct3D11Error.TooManyUniqueViewObjects. Each public constructor
 * mirrors a base constructor and fills in that code, so callers can catch either this specific
 * type or the shared Direct3D11Exception base.
 */
using System;

namespace PaintDotNet.Direct3D11
{
    [Serializable]
    public class TooManyUniqueViewObjectsException
        : Direct3D11Exception
    {
        public TooManyUniqueViewObjectsException()
            : base(Direct3D11Error.TooManyUniqueViewObjects)
        {
        }

        public TooManyUniqueViewObjectsException(string message)
            : base(Direct3D11Error.TooManyUniqueViewObjects, message)
        {
        }

        /// <summary>
        /// The message is left null and only the inner exception is recorded.
        /// </summary>
        public TooManyUniqueViewObjectsException(Exception innerException)
            : base(Direct3D11Error.TooManyUniqueViewObjects, innerException)
        {
        }

        public TooManyUniqueViewObjectsException(string message, Exception innerException)
            : base(Direct3D11Error.TooManyUniqueViewObjects, message, innerException)
        {
        }

        /// <summary>
        /// The base restores the HResult, and with it the reported error, from the serialized data.
        /// </summary>
        protected TooManyUniqueViewObjectsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
