/*
 * An exception type for the DxgiError.MoreData failure. Each public constructor supplies that code
 * and forwards any message and inner exception to DxgiException, which stores the code for the
 * DxgiError property.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Dxgi
{
    [Serializable]
    public class MoreDataException
        : DxgiException
    {
        public MoreDataException()
            : base(DxgiError.MoreData)
        {
        }

        public MoreDataException(string? message)
            : base(DxgiError.MoreData, message)
        {
        }

        public MoreDataException(Exception? innerException)
            : base(DxgiError.MoreData, innerException)
        {
        }

        public MoreDataException(string? message, Exception? innerException)
            : base(DxgiError.MoreData, message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor: the code is read back from the serialized base state.
        /// </summary>
        protected MoreDataException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
