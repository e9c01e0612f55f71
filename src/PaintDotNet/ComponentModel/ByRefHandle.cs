using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.ComponentModel
{
    /// <summary>
    /// A <see cref="RefHandle{T}"/> held on the stack for the length of a <c>using</c> block: the
    /// object reached as <typeparamref name="T"/>, borrowed or as a new reference, which Dispose
    /// releases only when the handle owns it. The handle that TryCastOrCreateRefUnsafe gives
    /// converts to it.
    /// </summary>
    internal ref struct ByRefHandle<T>
        where T : class
    {
        private RefHandle<T> handle;

        public ByRefHandle(RefHandle<T> handle)
        {
            this.handle = handle;
        }

        public static implicit operator ByRefHandle<T>(RefHandle<T> handle) => new(handle);

        [MemberNotNullWhen(true, nameof(Ref))]
        public readonly bool HasRef => this.handle.HasRef;

        public readonly T? Ref => this.handle.Ref;

        public void Dispose()
        {
            this.handle.Dispose();
        }
    }
}
