/*
 * Wraps a source bitmap, forwarding its size, resolution and palette but reporting its own stored
 * pixel format, and holds a lazily computed Rgb32AlphaMixture. Disposing frees the wrapped source
 * before base disposal.
 */
using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Drawing;

internal sealed partial class DetectDishonestRgb32AlphaBitmapSource
    : BitmapSourceImpl
{
    private IBitmapSource source;
    private readonly PixelFormat pixelFormat;

    private readonly LazyResult<Rgb32AlphaMixture> alphaMixture;

    protected override void Dispose(bool disposing)
    {
        this.source.Free(disposing);
        base.Dispose(disposing);
    }

    public override SizeInt32 Size => this.source.Size;
    public override Vector2Double Resolution => this.source.Resolution;
    public override PixelFormat PixelFormat => this.pixelFormat;
    public override IPalette? GetPalette() => this.source.GetPalette();

}
