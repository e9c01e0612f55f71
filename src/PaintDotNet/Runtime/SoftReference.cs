/*
 * Typed wrapper over the SoftReference base class. It adds a Target that casts to T, and a
 * TryGetTarget that casts the base result to T or returns false with a null target.
 */
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Runtime
{
    internal sealed class SoftReference<T>
        : SoftReference
        , ILooseReference<T>
        where T : class
    {
        public new T Target => (T)base.Target;

        public SoftReference(T target)
            : base(target)
        {
        }

        public bool TryGetTarget([NotNullWhen(true)] out T? target)
        {
            if (!base.TryGetTarget(out object? t))
            {
                target = null!;
                return false;
            }
            else
            {
                target = (T)t;
                return true;
            }
        }
    }
}
