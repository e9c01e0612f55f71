/*
 * Scales a premultiplied RGBA float source to a new size. The base is sized to the output, so the
 * source's own size is kept separately.
 */
using System.Numerics;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed partial class BoxAverageScalerPrgba128Float
    : BitmapSourceBase<ColorPrgba128Float>,
      IBitmapSourceTransform<ColorPrgba128Float>
{
    public BoxAverageScalerPrgba128Float(IBitmapSource<ColorPrgba128Float> source, SizeInt32 newSize)
        : base(newSize)
    {
        this.sourceSize = source.Size;
        // Holds its own reference to the source, released in Dispose.
        this.source = source.CreateRefT();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.source, disposing);
        base.Dispose(disposing);
    }

    public IBitmapSource<ColorPrgba128Float> Source => this.source;
}
