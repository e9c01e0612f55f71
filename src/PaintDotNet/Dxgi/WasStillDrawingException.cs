/*
 * An exception type for the DxgiError.WasStillDrawing failure. Each public constructor supplies
 * that code and hands the optional message and inner exception to DxgiException, so callers can
 * catch this specific condition by type.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Dxgi
{
    [Serializable]
    public class WasStillDrawingException
        : DxgiException
    {
        public WasStillDrawingException()
            : base(DxgiError.WasStillDrawing)
        {
        }

        public WasStillDrawingException(string? message)
            : base(DxgiError.WasStillDrawing, message)
        {
        }

        public WasStillDrawingException(Exception? innerException)
            : base(DxgiError.WasStillDrawing, innerException)
        {
        }

        public WasStillDrawingException(string? message, Exception? innerException)
            : base(DxgiError.WasStillDrawing, message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor: the stored base exception state, not the WasStillDrawing
        /// constant, supplies the error code here.
        /// </summary>
        protected WasStillDrawingException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
