/*
 * Per-thread bitmap sources that also expose an upstream Source, in untyped and typed forms. Each
 * constructor first runs the base constructor, which builds the calling thread's output, and only
 * then stores its own reference to the source. Dispose releases that reference before the base
 * disposes the outputs and runs the dispose callback.
 */
using System;
using System.Collections.Generic;

namespace PaintDotNet.Imaging;

internal class PerThreadBitmapSourceTransform
    : PerThreadBitmapSource
    , IBitmapSourceTransform
{
    /// <summary>
    /// Holds a reference created by this object, so it is released here instead of by the caller.
    /// </summary>
    private IBitmapSource source;

    public PerThreadBitmapSourceTransform(IBitmapSource source, Func<IBitmapSource> outputFactory)
        : base(outputFactory)
    {
        // The base constructor has already called the factory by this point, so the factory cannot
        // rely on this field.
        this.source = source.CreateRef();
    }

    public PerThreadBitmapSourceTransform(IBitmapSource source, Func<IBitmapSource> outputFactory, Action disposeCallback)
        : base(outputFactory, disposeCallback)
    {
        this.source = source.CreateRef();
    }

    public PerThreadBitmapSourceTransform(IBitmapSource source, Func<IBitmapSource> outputFactory, params IEnumerable<IDisposable> disposables)
        : base(outputFactory, disposables)
    {
        this.source = source.CreateRef();
    }

    protected override void Dispose(bool disposing)
    {
        // Releases the held source first; the base then disposes the per-thread outputs and runs
        // the callback.
        DisposableUtil.Free(ref this.source, disposing);
        base.Dispose(disposing);
    }

    /// <summary>
    /// Returns the held reference itself; no new reference is created for the caller.
    /// </summary>
    public IBitmapSource Source
    {
        get
        {
            return this.source;
        }
    }
}

internal class PerThreadBitmapSourceTransform<TPixel>
    : PerThreadBitmapSource<TPixel>
    , IBitmapSourceTransform
    where TPixel : unmanaged, INaturalPixelInfo
{
    /// <summary>
    /// Typed form's own reference to the upstream source, released in Dispose.
    /// </summary>
    private IBitmapSource source;

    public PerThreadBitmapSourceTransform(IBitmapSource source, Func<IBitmapSource<TPixel>> outputFactory)
        : base(outputFactory)
    {
        // Runs after the base constructor has built the first output through the factory.
        this.source = source.CreateRef();
    }

    public PerThreadBitmapSourceTransform(IBitmapSource source, Func<IBitmapSource<TPixel>> outputFactory, Action disposeCallback)
        : base(outputFactory, disposeCallback)
    {
        this.source = source.CreateRef();
    }

    public PerThreadBitmapSourceTransform(IBitmapSource source, Func<IBitmapSource<TPixel>> outputFactory, params IEnumerable<IDisposable> disposables)
        : base(outputFactory, disposables)
    {
        this.source = source.CreateRef();
    }

    protected override void Dispose(bool disposing)
    {
        // Same order as the untyped form: source first, then the outputs and callback through the
        // base.
        DisposableUtil.Free(ref this.source, disposing);
        base.Dispose(disposing);
    }

    public IBitmapSource Source
    {
        get
        {
            return this.source;
        }
    }
}
