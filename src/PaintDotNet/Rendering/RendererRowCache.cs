/*
 * Caches rows of a renderer's output so that a row, once rendered, is kept and served again as a
 * span. When the source is itself a surface, rows come straight from its memory instead. Otherwise
 * the first request for a row rents a one-row buffer, renders into it, and publishes its pointer
 * with a compare-exchange, so concurrent callers settle on one buffer. Row pointers and their
 * owning allocations live in parallel arrays. Dispose swaps both arrays out, clears each pointer
 * before freeing its buffer, and releases any reference held on the source.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PointerToolkit;
using System.Runtime.CompilerServices;
using System.Threading;

namespace PaintDotNet.Rendering;

internal sealed unsafe class RendererRowCache<TPixel>
    : Disposable
    where TPixel : unmanaged, INaturalPixelInfo
{
    private readonly IRenderer<TPixel> source;
    /// <summary>
    /// Set only when the source supports IObjectRef; released in Dispose.
    /// </summary>
    private IObjectRef? sourceRef;

    private readonly SizeInt32 size;

    private TPixel*[] rows; // volatile
    private NativeAlloc<TPixel>[] rowBuffers; // volatile

    public IRenderer<TPixel> Source => source;

    public RendererRowCache(IRenderer<TPixel> source)
    {
        this.source = source;
        this.sourceRef = source is IObjectRef objRef
            ? objRef.CreateRef()
            : null;
        this.size = source.Size();

        // Both arrays are indexed by row, so valid rows run from 0 to height - 1; a null entry in
        // rows means that row has not been published yet.
        this.rows = new TPixel*[size.height];
        this.rowBuffers = new NativeAlloc<TPixel>[size.height];
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            DisposableUtil.Free(ref sourceRef, disposing);
        }
        finally
        {
            // With both arrays swapped to null, later GetRowFromRenderer calls throw
            // ObjectDisposedException instead of reaching freed memory.
            var rows = Interlocked.Exchange(ref this.rows, null);
            var rowBuffers = Interlocked.Exchange(ref this.rowBuffers, null);

            if (rowBuffers is not null)
            {
                for (int rowIndex = 0; rowIndex < rowBuffers.Length; ++rowIndex)
                {
                    if (rowBuffers[rowIndex].IsAllocated)
                    {
                        // We should be null-ing the rows out, even though we're just
                        // about to free the memory they point to, because a
                        // GetRow() call could get in just prior to this row
                        // buffer disposal, and then results would be undefined.
                        TPixel* p = null;
                        VolatilePtr.Write(ref rows![rowIndex], p);
                        rowBuffers[rowIndex].Dispose();
                    }
                }
            }
        }

        base.Dispose(disposing);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ReadOnlySpan<TPixel> GetRow(int row)
    {
        // Surface rows are read from surface memory on every call, bypassing the cache arrays.
        if (source is ISurface<TPixel> surface)
        {
            return new ReadOnlySpan<TPixel>(surface.GetRowPointer(row), size.width);
        }
        else
        {
            return GetRowFromRenderer(row);
        }
    }


    private ReadOnlySpan<TPixel> GetRowFromRenderer(int row)
    {
        if (IsDisposed)
        {
            throw new ObjectDisposedException(GetType().Name);
        }

        var rowBuffers = Volatile.Read(ref this.rowBuffers);
        var rows = Volatile.Read(ref this.rows);

        if (rowBuffers is null || rows is null)
        {
            throw new ObjectDisposedException(GetType().Name);
        }

        // Two threads can both see null here and both render the row; the compare-exchange below
        // decides whose buffer is kept.
        bool renderingRow = VolatilePtr.Read(ref rows[row]) == null;
        if (renderingRow)
        {
            var rowBuffer = NativeAllocPool.Instance.Rent<TPixel>(size.width, false);
            try
            {
                // Renders a one-pixel-tall region at (0, row); the stride is width *
                // sizeof(TPixel), e.g. 100 pixels of 4 bytes give 400 bytes.
                source.Render(new RegionPtr<TPixel>(rowBuffer, new SizeInt32(size.width, 1), size.width * sizeof(TPixel)), new(0, row));
            }
            catch (Exception)
            {
                rowBuffer.Dispose();
                throw;
            }
            finally
            {
                // The IsAllocated check is what keeps a buffer released after a failed render from
                // being published.
                if (rowBuffer.IsAllocated)
                {
                    // Another thread could beat us in the race to set
                    // rows[row], so we must deal with that.
                    TPixel* winner = InterlockedPtr.CompareExchange(ref rows![row], rowBuffer.Get(), null);

                    // A losing thread frees its own copy and falls through to read the winner's
                    // pointer; only the winner records its buffer for Dispose to free.
                    if (winner != null)
                    {
                        rowBuffer.Dispose();
                    }
                    else
                    {
                        rowBuffers![row] = rowBuffer;
                    }
                }
            }
        }

        // Dispose may have run while rendering and freed the row, so disposal is checked again
        // before the pointer is used.
        if (IsDisposed)
        {
            throw new ObjectDisposedException(GetType().Name);
        }

        // Reading rows[row] rather than the local buffer gives a losing thread the winner's row.
        var resultRow = new ReadOnlySpan<TPixel>(rows![row], size.width);
        return resultRow;
    }
}
