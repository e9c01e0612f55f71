/*
 * Singleton ILooseReferenceAllocator that hands out SoftReference<T> wrappers. Its explicit
 * interface method forwards to the public Allocate, so both routes produce the same type of
 * object.
 */
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Runtime
{
    internal sealed class SoftReferenceAllocator
        : ILooseReferenceAllocator
    {
        public static SoftReferenceAllocator Instance { get; } = new SoftReferenceAllocator();

        private SoftReferenceAllocator()
        {
        }

        public SoftReference<T> Allocate<T>(T target)
            where T : class
        {
            return new SoftReference<T>(target);
        }

        ILooseReference<T> ILooseReferenceAllocator.Allocate<T>(T target)
        {
            return this.Allocate(target);
        }
    }
}
