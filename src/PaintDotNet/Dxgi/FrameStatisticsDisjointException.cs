/*
 * An exception type for the DxgiError.FrameStatisticsDisjoint failure. Each public constructor
 * supplies that code and passes any message and inner exception to DxgiException, which stores it
 * so that the DxgiError property can report it.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Dxgi
{
    [Serializable]
    public class FrameStatisticsDisjointException
        : DxgiException
    {
        public FrameStatisticsDisjointException()
            : base(DxgiError.FrameStatisticsDisjoint)
        {
        }

        public FrameStatisticsDisjointException(string? message)
            : base(DxgiError.FrameStatisticsDisjoint, message)
        {
        }

        public FrameStatisticsDisjointException(Exception? innerException)
            : base(DxgiError.FrameStatisticsDisjoint, innerException)
        {
        }

        public FrameStatisticsDisjointException(string? message, Exception? innerException)
            : base(DxgiError.FrameStatisticsDisjoint, message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor: the code is rebuilt from the serialized base state, not
        /// from the FrameStatisticsDisjoint constant.
        /// </summary>
        protected FrameStatisticsDisjointException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
