/*
 * Untyped counterpart of the generic per-thread source: every thread reads pixels through its own
 * factory-built output. The constructor builds the calling thread's output and copies its pixel
 * format, size and resolution, and those values are then reported for all threads. Dispose
 * disposes every output made so far, then calls the dispose callback.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging;


internal class PerThreadBitmapSource
    : BitmapSourceImpl
{
    private readonly Func<IBitmapSource> outputFactory;
    private readonly PdnThreadLocal<IBitmapSource> outputs;
    private readonly Action disposeCallback;

    private readonly PixelFormat pixelFormat;
    private readonly SizeInt32 size;
    private readonly Vector2Double resolution;

    public PerThreadBitmapSource(Func<IBitmapSource> outputFactory)
        : this(outputFactory, () => { })
    {
    }

    public PerThreadBitmapSource(Func<IBitmapSource> outputFactory, Action disposeCallback)
    {
        this.outputFactory = outputFactory;
        this.disposeCallback = disposeCallback;
        // Unlike the generic version, this name string is built again for each instance.
        this.outputs = new PdnThreadLocal<IBitmapSource>($"{nameof(PerThreadBitmapSource)}.{nameof(this.outputs)}", this.outputFactory, true);
        // Taken from the thread-local, so this output is reused by the constructing thread and
        // disposed along with the others.
        IBitmapSource outputExemplar = this.outputs.Value;
        // PixelFormat, Size and Resolution come from this one output and are never queried again.
        this.pixelFormat = outputExemplar.PixelFormat;
        this.size = outputExemplar.Size;
        this.resolution = outputExemplar.Resolution;
    }

    /// <summary>
    /// The disposables are freed through the callback, after all outputs are disposed.
    /// </summary>
    public PerThreadBitmapSource(Func<IBitmapSource> outputFactory, params IEnumerable<IDisposable> disposables)
        : this(outputFactory, () => disposables.FreeItems())
    {
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Disposing outputs before the callback keeps the resources the callback frees alive
            // until no output can use them.
            foreach (IBitmapSource output in this.outputs.Values)
            {
                output.Dispose();
            }

            this.disposeCallback();
        }

        base.Dispose(disposing);
    }

    public sealed override PixelFormat PixelFormat
    {
        get
        {
            return this.pixelFormat;
        }
    }

    public sealed override SizeInt32 Size
    {
        get
        {
            return this.size;
        }
    }

    public sealed override Vector2Double Resolution
    {
        get
        {
            return this.resolution;
        }
    }

    public override unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        // Each thread is routed to its own output, which is created on that thread's first call.
        this.outputs.Value.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }

    public sealed override IPalette GetPalette()
    {
        return this.outputs.Value.GetPalette();
    }
}
