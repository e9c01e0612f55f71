/*
 * Typed subclass whose Target casts the base class's stored object back to T.
 */
namespace PaintDotNet.Runtime
{
    internal sealed class PartitioningReference<T>
        : PartitioningReference
        where T : class
    {
        public new T Target => (T)base.Target;

        public PartitioningReference(T target)
            : base(target)
        {
        }
    }
}
