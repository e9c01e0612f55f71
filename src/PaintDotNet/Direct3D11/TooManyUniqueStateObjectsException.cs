/*
 * Direct3D 11 exception tied to Direct3D11Error.TooManyUniqueStateObjects. Its four public
 * constructors each match a Direct3D11Exception constructor and pass this code along with any
 * message or inner exception. The result is that Direct3D11Error on a newly built instance always
 * reports this code.
 */
using System;

namespace PaintDotNet.Direct3D11
{
    [Serializable]
    public class TooManyUniqueStateObjectsException
        : Direct3D11Exception
    {
        public TooManyUniqueStateObjectsException()
            : base(Direct3D11Error.TooManyUniqueStateObjects)
        {
        }

        /// <summary>
        /// A null message is passed through as null.
        /// </summary>
        public TooManyUniqueStateObjectsException(string message)
            : base(Direct3D11Error.TooManyUniqueStateObjects, message)
        {
        }

        public TooManyUniqueStateObjectsException(Exception innerException)
            : base(Direct3D11Error.TooManyUniqueStateObjects, innerException)
        {
        }

        public TooManyUniqueStateObjectsException(string message, Exception innerException)
            : base(Direct3D11Error.TooManyUniqueStateObjects, message, innerException)
        {
        }

        /// <summary>
        /// After deserialization, the code is taken from the stored HResult rather than the fixed
        /// value.
        /// </summary>
        protected TooManyUniqueStateObjectsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
