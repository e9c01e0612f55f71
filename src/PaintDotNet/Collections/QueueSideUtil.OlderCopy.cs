/*
 * Maps a QueueSide to the opposite side. Any value other than Back or Front throws an invalid-enum
 * exception built by ExceptionUtil.
 */
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Collections
{
    internal static class QueueSideUtil
    {
        public static QueueSide Invert(QueueSide queueSide)
        {
            return queueSide switch
            {
                QueueSide.Back => QueueSide.Front,
                QueueSide.Front => QueueSide.Back,
                _ => throw ExceptionUtil.InvalidEnumArgumentException(queueSide, nameof(queueSide))
            };
        }
    }
}
