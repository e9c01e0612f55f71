/*
 * Holds the inputs of a blend between a destination bitmap and a source bitmap in 128-bit float
 * RGBA. It keeps a reference to the destination, the source wrapped in a
 * CopyPixelsBufferingSource, the blend mode, and an operator created once from that mode at
 * construction.
 */
using System.Buffers;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;
using CommunityToolkit.HighPerformance.Enumerables;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class BlendBitmapSourceRgba128Float
    : BitmapSourceBase<ColorRgba128Float>,
      IBlendBitmapSource<ColorRgba128Float>
{
    private IBitmapSource<ColorRgba128Float> destination;
    private CopyPixelsBufferingSource<ColorRgba128Float> source;
    private readonly ColorBlendMode blendMode;
    private readonly ColorBlendOperator blendModeOperator;

    public BlendBitmapSourceRgba128Float(
        IBitmapSource<ColorRgba128Float> destination,
        IBitmapSource<ColorRgba128Float> source,
        ColorBlendMode blendMode)
        : base(source.Size)
    {
        this.destination = destination.CreateRef();
        this.source = new CopyPixelsBufferingSource<ColorRgba128Float>(source);
        this.blendMode = blendMode;
        // The operator is built with the default opacity of 1.
        this.blendModeOperator = blendMode.CreateBlendOperator();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref destination, disposing);
        DisposableExtensions.Dispose(ref this.source, disposing);

        base.Dispose(disposing);
    }

    public IBitmapSource<ColorRgba128Float> Destination => destination;

    /// <summary>
    /// Returns the wrapped original source, not the buffering wrapper held in the field.
    /// </summary>
    public IBitmapSource<ColorRgba128Float> Source => source.Source;

    public ColorBlendMode BlendMode => blendMode;
}
