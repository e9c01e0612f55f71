/*
 * Presents one typed bitmap source whose pixel reads go to a separate output for each thread, and
 * each output is built by the factory the first time that thread reads. The constructor builds the
 * calling thread's output at once and copies its size and resolution, so Size and Resolution
 * report that first output's values for every thread. Dispose disposes each output created so far,
 * then runs the dispose callback.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging;

internal class PerThreadBitmapSource<TPixel>
    : BitmapSourceImpl<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    private readonly Func<IBitmapSource<TPixel>> outputFactory;
    private readonly PdnThreadLocal<IBitmapSource<TPixel>> outputs;
    private readonly Action disposeCallback;

    private readonly SizeInt32 size;
    private readonly Vector2Double resolution;

    /// <summary>
    /// Static, so the thread-local's name is built once per closed TPixel type rather than once per
    /// instance.
    /// </summary>
    private static readonly string threadLocalOutputsName = $"{nameof(PerThreadBitmapSource)}<{typeof(TPixel).Name}>.{nameof(outputs)}";

    public PerThreadBitmapSource(Func<IBitmapSource<TPixel>> outputFactory)
        : this(outputFactory, () => { })
    {
    }

    public PerThreadBitmapSource(Func<IBitmapSource<TPixel>> outputFactory, Action disposeCallback)
    {
        this.outputFactory = outputFactory;
        this.disposeCallback = disposeCallback;
        // Dispose later walks outputs.Values, so each output the factory creates here must stay
        // reachable through this thread-local.
        this.outputs = new PdnThreadLocal<IBitmapSource<TPixel>>(threadLocalOutputsName, outputFactory, true);
        // The exemplar comes from the thread-local, so it is kept in outputs and Dispose disposes it.
        IBitmapSource<TPixel> outputExemplar = this.outputs.Value;
        // Cached once here, so Size and Resolution never touch the thread-local or build an output
        // on a new thread.
        this.size = outputExemplar.Size;
        this.resolution = outputExemplar.Resolution;
    }

    /// <summary>
    /// The disposables are freed by the callback, so they outlive every per-thread output.
    /// </summary>
    public PerThreadBitmapSource(Func<IBitmapSource<TPixel>> outputFactory, params IEnumerable<IDisposable> disposables)
        : this(outputFactory, () => disposables.FreeItems())
    {
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Outputs go first, so anything the callback frees is still alive while the outputs
            // are being disposed.
            foreach (IBitmapSource<TPixel> output in this.outputs.Values)
            {
                output.Dispose();
            }

            this.disposeCallback();
        }

        base.Dispose(disposing);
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

    public sealed override unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        // A thread calling for the first time gets a new output from the factory here, so
        // concurrent callers never share an output.
        this.outputs.Value.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }

    public sealed override IPalette GetPalette()
    {
        return this.outputs.Value.GetPalette();
    }
}
