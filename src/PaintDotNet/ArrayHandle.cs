/*
 * Wraps an array lent by an IArrayOwner, exposing only its first count elements as spans and
 * handing the array back to the owner when disposed.
 */
namespace PaintDotNet
{
    using System;

    internal struct ArrayHandle<T> : IDisposable
    {
        private IArrayOwner<T>? owner;
        private T[]? array;
        private int count;

        public T[] Array => array!;
        public int Count => count;

        public ArrayHandle(IArrayOwner<T> owner, T[] array, int count)
        {
            this.owner = owner;
            this.array = array;
            this.count = count;
        }

        /// <summary>
        /// Clears the fields before calling ReleaseArray and nulls owner afterwards, so a second
        /// Dispose on the same copy does nothing; other copies of the struct keep their own
        /// references.
        /// </summary>
        public void Dispose()
        {
            array = null;
            count = 0;

            if (owner is not null)
            {
                owner.ReleaseArray();
                owner = null;
            }
        }

#pragma warning disable CA1033 // Interface methods should be callable by child types
        public static implicit operator Span<T>(ArrayHandle<T> handle)
        {
            return handle.array.AsSpan().Slice(0, handle.count);
        }

        public static implicit operator ReadOnlySpan<T>(ArrayHandle<T> handle)
        {
            return handle.array.AsSpan().Slice(0, handle.count);
        }
#pragma warning restore CA1033 // Interface methods should be callable by child types
    }
}
