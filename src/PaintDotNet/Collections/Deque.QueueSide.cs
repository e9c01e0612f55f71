namespace PaintDotNet.Collections
{
    /// <summary>
    /// The members of <see cref="Deque{T}"/> that take the end to work on.
    /// </summary>
    internal sealed partial class Deque<T>
    {
        public void Enqueue(T item, QueueSide queueSide)
        {
            switch (queueSide)
            {
                case QueueSide.Back:
                    PushBackImpl(item);
                    break;

                case QueueSide.Front:
                    PushFrontImpl(item);
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(queueSide, nameof(queueSide));
            }
        }

        public T Dequeue(QueueSide queueSide)
        {
            return queueSide switch
            {
                QueueSide.Front => PopFrontImpl(),
                QueueSide.Back => PopBackImpl(),
                _ => throw ExceptionUtil.InvalidEnumArgumentException(queueSide, nameof(queueSide))
            };
        }

        /// <summary>The item at that end, left in place; throws when the deque is empty.</summary>
        public T Peek(QueueSide queueSide)
        {
            return queueSide switch
            {
                QueueSide.Front => PeekFrontImpl(),
                QueueSide.Back => PeekBackImpl(),
                _ => throw ExceptionUtil.InvalidEnumArgumentException(queueSide, nameof(queueSide))
            };
        }
    }
}
