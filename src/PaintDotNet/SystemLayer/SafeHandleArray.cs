/*
 * Keeps a fixed number of struct handles in an array rented from the shared ArrayPool and hands
 * each one out by reference so callers can set or use it in place. Disposal disposes the first
 * Length handles and returns the array to the pool.
 */
using System;
using System.Buffers;
using System.Security;
using System.Threading;

namespace PaintDotNet.SystemLayer
{
    internal sealed class SafeHandleArray<THandle>
        : Disposable
        where THandle : struct, IDisposable
    {
        private THandle[]? handles;
        private readonly int length;
        public int Length => this.length;

        public ref THandle this[int index]
        {
            get
            {
                // After disposal the array is null, so the span is empty and any index throws.
                var span = this.handles.AsSpan();
                return ref span[index];
            }
        }

        public SafeHandleArray(int length)
        {
            this.handles = ArrayPool<THandle>.Shared.Rent(length);

            var span = this.handles.AsSpan();
            // Rent can return a longer, reused array, so the first length slots are cleared to
            // give each handle its default value.
            span.Slice(0, length).Clear();

            this.length = length;
        }

        protected override void Dispose(bool disposing)
        {
            // The exchange makes teardown run once, even if Dispose is called twice or
            // concurrently, because a later caller sees null.
            var handles = Interlocked.Exchange(ref this.handles, null);

            if (handles is not null)
            {
                for (int i = 0; i < this.length; ++i)
                {
                    handles[i].Dispose();
                }

                ArrayPool<THandle>.Shared.Return(handles, clearArray: true);
            }

            base.Dispose(disposing);
        }
    }
}
