/*
 * Hands out loose references that track an object through a weak GC handle, so holding the
 * reference does not keep the object alive. The private constructor leaves Instance as the only
 * allocator, and each Allocate call creates a new handle-backed reference. Dispose frees the
 * handle only if it is still allocated, and Target returns null whenever the handle is not
 * allocated.
 */
using System.Runtime.InteropServices;

namespace PaintDotNet.Runtime
{
    internal sealed class WeakReferenceAllocator
        : ILooseReferenceAllocator
    {
        private WeakReferenceAllocator()
        {
        }

        public static WeakReferenceAllocator Instance { get; } = new WeakReferenceAllocator();

        public ILooseReference<T> Allocate<T>(T target)
            where T : class
        {
            return new WeakLooseReference<T>(target);
        }

        private sealed class WeakLooseReference<T>
            : Disposable, ILooseReference<T>
            where T : class
        {
            private GCHandleT<T> weakRef;

            public T? Target
            {
                get
                {
                    if (!this.weakRef.IsAllocated)
                    {
                        return null;
                    }
                    else
                    {
                        // This can still be null once the object is collected, because a weak
                        // handle does not root its target.
                        return this.weakRef.Target;
                    }
                }
            }

            /// <summary>
            /// The non-generic interface property goes through the typed getter, so both apply the
            /// same allocation check.
            /// </summary>
            object? ILooseReference.Target => this.Target;
            
            public WeakLooseReference(T target)
            {
                this.weakRef = GCHandleT<T>.Alloc(target, GCHandleType.Weak);
            }

            /// <summary>
            /// The handle is freed whatever the value of disposing, and the IsAllocated check skips
            /// the Free call when the handle is not allocated.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (this.weakRef.IsAllocated)
                {
                    this.weakRef.Free();
                }

                base.Dispose(disposing);
            }
        }
    }
}
