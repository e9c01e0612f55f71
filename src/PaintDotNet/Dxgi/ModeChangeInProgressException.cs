/*
 * An exception type for the DxgiError.ModeChangeInProgress failure. Each public constructor fixes
 * that error code and forwards the optional message and inner exception to DxgiException, so
 * callers can single out this condition with a typed catch clause.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Dxgi
{
    [Serializable]
    public class ModeChangeInProgressException
        : DxgiException
    {
        public ModeChangeInProgressException()
            : base(DxgiError.ModeChangeInProgress)
        {
        }

        public ModeChangeInProgressException(string? message)
            : base(DxgiError.ModeChangeInProgress, message)
        {
        }

        public ModeChangeInProgressException(Exception? innerException)
            : base(DxgiError.ModeChangeInProgress, innerException)
        {
        }

        public ModeChangeInProgressException(string? message, Exception? innerException)
            : base(DxgiError.ModeChangeInProgress, message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor: the stored base state supplies the error code instead of
        /// the ModeChangeInProgress constant.
        /// </summary>
        protected ModeChangeInProgressException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
