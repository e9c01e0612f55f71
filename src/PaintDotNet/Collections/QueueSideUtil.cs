/*
 * Maps each QueueSide to its opposite, Back to Front and Front to Back; any other value throws.
 */
namespace PaintDotNet.Collections;

internal static class QueueSideUtil
{
    public static QueueSide Invert(QueueSide queueSide) => queueSide switch
    {
        QueueSide.Back => QueueSide.Front,
        QueueSide.Front => QueueSide.Back,
        _ => throw ExceptionUtil.InvalidEnumArgumentException(queueSide, nameof(queueSide)),
    };
}
