/*
 * Direct3D 11 exception bound to Direct3D11Error.Direct3D11FileNotFound. Each public constructor
 * forwards its message and inner exception to the matching base constructor with that fixed code,
 * so every instance built this way reports the same error through Direct3D11Error.
 */
using System;

namespace PaintDotNet.Direct3D11
{
    [Serializable]
    public class Direct3D11FileNotFoundException
        : Direct3D11Exception
    {
        public Direct3D11FileNotFoundException()
            : base(Direct3D11Error.Direct3D11FileNotFound)
        {
        }

        public Direct3D11FileNotFoundException(string message)
            : base(Direct3D11Error.Direct3D11FileNotFound, message)
        {
        }

        /// <summary>
        /// Only the inner exception is supplied, so the base stores a null message.
        /// </summary>
        public Direct3D11FileNotFoundException(Exception innerException)
            : base(Direct3D11Error.Direct3D11FileNotFound, innerException)
        {
        }

        public Direct3D11FileNotFoundException(string message, Exception innerException)
            : base(Direct3D11Error.Direct3D11FileNotFound, message, innerException)
        {
        }

        /// <summary>
        /// When rebuilt from serialized data, the error code comes from the stored HResult.
        /// </summary>
        protected Direct3D11FileNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
