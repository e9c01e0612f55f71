namespace PaintDotNet.Collections
{
    /// <summary>
    /// The member of <see cref="DequeSet{T}"/> that takes the end to queue at.
    /// </summary>
    internal sealed partial class DequeSet<T>
    {
        /// <summary>
        /// Adds the item at that end unless it is already queued (it then keeps its place);
        /// returns whether it was added.
        /// </summary>
        public bool Enqueue(T item, QueueSide queueSide)
        {
            return queueSide switch
            {
                QueueSide.Back => EnqueueBack(item),
                QueueSide.Front => EnqueueFront(item),
                _ => throw ExceptionUtil.InvalidEnumArgumentException(queueSide, nameof(queueSide))
            };
        }
    }
}
