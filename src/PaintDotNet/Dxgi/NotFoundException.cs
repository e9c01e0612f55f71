/*
 * An exception type for the DxgiError.NotFound failure. The four public constructors fix that code
 * and pass the optional message and inner exception to DxgiException, so handlers can catch this
 * case by its type.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Dxgi
{
    [Serializable]
    public class NotFoundException
        : DxgiException
    {
        public NotFoundException()
            : base(DxgiError.NotFound)
        {
        }

        public NotFoundException(string? message)
            : base(DxgiError.NotFound, message)
        {
        }

        public NotFoundException(Exception? innerException)
            : base(DxgiError.NotFound, innerException)
        {
        }

        public NotFoundException(string? message, Exception? innerException)
            : base(DxgiError.NotFound, message, innerException)
        {
        }

        /// <summary>
        /// Used when deserializing: the error code returns with the serialized base exception
        /// state.
        /// </summary>
        protected NotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
