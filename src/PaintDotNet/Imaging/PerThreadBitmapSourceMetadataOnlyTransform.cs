/*
 * Marks per-thread transforms with IBitmapSourceMetadataOnlyTransform, in an untyped and a typed
 * form. Neither class adds state or behavior: each constructor forwards unchanged to the matching
 * per-thread transform constructor.
 */
using System;
using System.Collections.Generic;

namespace PaintDotNet.Imaging;

/// <summary>
/// Untyped form, which differs from its base only by the marker interface it implements.
/// </summary>
internal sealed class PerThreadBitmapSourceMetadataOnlyTransform
    : PerThreadBitmapSourceTransform
    , IBitmapSourceMetadataOnlyTransform
{
    public PerThreadBitmapSourceMetadataOnlyTransform(IBitmapSource source, Func<IBitmapSource> outputFactory)
        : base(source, outputFactory)
    {
    }

    public PerThreadBitmapSourceMetadataOnlyTransform(IBitmapSource source, Func<IBitmapSource> outputFactory, Action disposeCallback)
        : base(source, outputFactory, disposeCallback)
    {
    }

    /// <summary>
    /// The disposables are freed when the transform is disposed, after the per-thread outputs.
    /// </summary>
    public PerThreadBitmapSourceMetadataOnlyTransform(IBitmapSource source, Func<IBitmapSource> outputFactory, params IEnumerable<IDisposable> disposables)
        : base(source, outputFactory, disposables)
    {
    }
}

/// <summary>
/// Typed form, where each thread's output is an IBitmapSource&lt;TPixel&gt; while the upstream
/// source stays untyped.
/// </summary>
internal sealed class PerThreadBitmapSourceMetadataOnlyTransform<TPixel>
    : PerThreadBitmapSourceTransform<TPixel>
    , IBitmapSourceMetadataOnlyTransform
    where TPixel : unmanaged, INaturalPixelInfo
{
    public PerThreadBitmapSourceMetadataOnlyTransform(IBitmapSource source, Func<IBitmapSource<TPixel>> outputFactory)
        : base(source, outputFactory)
    {
    }

    public PerThreadBitmapSourceMetadataOnlyTransform(IBitmapSource source, Func<IBitmapSource<TPixel>> outputFactory, Action disposeCallback)
        : base(source, outputFactory, disposeCallback)
    {
    }

    public PerThreadBitmapSourceMetadataOnlyTransform(IBitmapSource source, Func<IBitmapSource<TPixel>> outputFactory, params IEnumerable<IDisposable> disposables)
        : base(source, outputFactory, disposables)
    {
    }
}
