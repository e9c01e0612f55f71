/*
 * Direct3D exception whose code is always Direct3DError.OutOfVideoMemory when built through its
 * public constructors. Each of the four public constructors matches a base constructor and
 * supplies that code, so only the message and inner exception vary.
 */
using PaintDotNet.Interop;
using System;

namespace PaintDotNet.Direct3D
{
    [Serializable]
    public class OutOfVideoMemoryException
        : Direct3DException
    {
        public OutOfVideoMemoryException()
            : base(Direct3DError.OutOfVideoMemory)
        {
        }

        /// <summary>
        /// The message is passed on unchanged, so a null message reaches the base as null.
        /// </summary>
        public OutOfVideoMemoryException(string message)
            : base(Direct3DError.OutOfVideoMemory, message)
        {
        }

        public OutOfVideoMemoryException(Exception innerException)
            : base(Direct3DError.OutOfVideoMemory, innerException)
        {
        }

        public OutOfVideoMemoryException(string message, Exception innerException)
            : base(Direct3DError.OutOfVideoMemory, message, innerException)
        {
        }

        /// <summary>
        /// After deserialization, the code comes from the stored HResult, not from the fixed value
        /// the other constructors supply.
        /// </summary>
        protected OutOfVideoMemoryException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
