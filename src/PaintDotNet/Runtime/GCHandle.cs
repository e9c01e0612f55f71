using System;
using System.Runtime.InteropServices;

namespace PaintDotNet.Runtime
{
    /// <summary>
    /// Typed wrapper over a GCHandle. Copies refer to the same underlying handle, so free it
    /// through only one of them.
    /// </summary>
    internal struct GCHandle<T>
        : IEquatable<GCHandle<T>>
        , IDisposable
        where T : class
    {
        public static GCHandle<T> Alloc(T value, GCHandleType type)
        {
            return new GCHandle<T>(GCHandle.Alloc(value, type));
        }

        public static GCHandle<T> Alloc(T value)
        {
            return Alloc(value, GCHandleType.Normal);
        }

        public bool IsAllocated => this.gcHandle.IsAllocated;

        public T Target
        {
            // Throws if the handle is not allocated, or InvalidCastException if the target was set
            // to another type through the untyped handle.
            get => (T)this.gcHandle.Target;
            set => this.gcHandle.Target = value;
        }

        private GCHandle gcHandle;

        private GCHandle(GCHandle gcHandle)
        {
            this.gcHandle = gcHandle;
        }

        /// <summary>
        /// Free clears this field's handle, so disposing the same variable twice, or a default
        /// instance, does nothing.
        /// </summary>
        public void Dispose()
        {
            if (this.IsAllocated)
            {
                this.Free();
            }
        }

        public bool Equals(GCHandle<T> other)
        {
            // Equality is handle identity, not target equality; two handles to the same object are
            // unequal.
            return this.gcHandle == other.gcHandle;
        }

        public override bool Equals(object? obj)
        {
            return EquatableUtil.Equals<GCHandle<T>, object>(this, obj);
        }

        public override int GetHashCode()
        {
            return this.gcHandle.GetHashCode();
        }

        public static bool operator ==(GCHandle<T> a, GCHandle<T> b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(GCHandle<T> a, GCHandle<T> b)
        {
            return !(a == b);
        }

        public static implicit operator GCHandle(GCHandle<T> gcHandle)
        {
            return gcHandle.gcHandle;
        }

        public static explicit operator GCHandle<T>(GCHandle gcHandle)
        {
            // This operator requires the type of the handle's target to be checked
            // at run-time via cast. We might be able to get away with not actually
            // doing the cast, and just assign the object directly to the wrapped
            // GCHandle. Though we would still break the type-safe guarantees that are
            // part of this struct's contract.
            object? target = gcHandle.Target;

            // A null target is accepted because null is a valid value of any T.
            if (target is null || target is T)
            {
                return new GCHandle<T>(gcHandle);
            }
            else
            {
                throw new InvalidCastException("cannot cast " + target.GetType().FullName + " to " + typeof(T).FullName);
            }
        }

        /// <summary>
        /// Valid only for a Pinned handle; other handle types throw.
        /// </summary>
        public IntPtr AddrOfPinnedObject()
        {
            return this.gcHandle.AddrOfPinnedObject();
        }

        public void Free()
        {
            this.gcHandle.Free();
        }

        public IntPtr ToIntPtr()
        {
            return GCHandle.ToIntPtr(this.gcHandle);
        }
    }
}
