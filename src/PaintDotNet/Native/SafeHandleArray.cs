/*
 * A fixed-length array of disposable handle structs backed by a pooled array. Disposing it
 * disposes each of the first Length entries and returns the array to the pool.
 */
using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using System.Threading;

namespace PaintDotNet.Native;

internal sealed class SafeHandleArray<THandle>
    : Disposable
    where THandle : struct, IDisposable
{
    private THandle[]? handles;
    private readonly int length;

    public int Length => length;

    public ref THandle this[int index] => ref handles.AsSpan(0, length)[index];

    public SafeHandleArray(int length)
    {
        handles = ArrayPool<THandle>.Shared.Rent(length);
        // The rented array may be longer than length and hold old entries, so the used range is
        // reset to default first.
        handles.AsSpan(0, length).Clear();

        this.length = length;
    }

    protected override void Dispose(bool disposing)
    {
        // The exchange lets only one call dispose the handles and return the array.
        var localHandles = Interlocked.Exchange(ref handles, null);

        if (localHandles is not null)
        {
            for (int i = 0; i < length; ++i)
            {
                localHandles[i].Dispose();
            }

            ArrayPool<THandle>.Shared.Return(localHandles, clearArray: true);
        }

        base.Dispose(disposing);
    }
}
