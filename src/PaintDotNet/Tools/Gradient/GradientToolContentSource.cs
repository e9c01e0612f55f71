/*
 * Renders the gradient tool's result for a region. The gradient is built once in the constructor
 * from the shape, repeat mode, colours and antialiasing in the changes. In alpha-only mode the
 * output is the layer's pixels with their alpha scaled by that gradient; otherwise it is the
 * gradient's colours. The source holds its own reference to the layer source until disposed, and
 * every region it renders is reported fully opaque in the mask.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Tools.Gradient;

/// <summary>
/// The gradient over the whole layer (the mask is opaque everywhere; the selection clips it in
/// the transaction handler). Alpha-only: the layer's own pixels, their alpha scaled from opaque at
/// the start to transparent at the end (the other way round when reversed).
/// </summary>
internal sealed class GradientToolContentSource
    : CancellableMaskedBitmapSourceBgra32Base
{
    private IBitmapSource<ColorBgra32>? layerSource;
    private readonly GradientToolChanges changes;
    private readonly GradientBitmapSource<ColorBgra32> gradientSource;

    /// <summary>
    /// Takes its own reference to the layer's source, which Dispose releases.
    /// </summary>
    public GradientToolContentSource(IBitmapSource<ColorBgra32> layerSource, GradientToolChanges changes, uint ditherSeed)
        : base(layerSource.Size, enableRealizations: true)
    {
        Validate.IsNotNull(changes);
        this.layerSource = layerSource.CreateRefT();
        this.changes = changes;

        // The points are converted to float for the shape. The repeater decides what happens
        // beyond the gradient's ends, and any unknown repeat type throws.
        GradientShape shape = GradientShapes.Create(changes.GradientType, (Point2Float)changes.GradientStartPoint, (Point2Float)changes.GradientEndPoint);
        GradientRepeater repeater = changes.RepeatType switch
        {
            GradientRepeatType.NoRepeat => new GradientRepeaters.NoRepeat(),
            GradientRepeatType.RepeatWrapped => new GradientRepeaters.RepeatWrapped(),
            GradientRepeatType.RepeatReflected => new GradientRepeaters.RepeatReflected(),
            _ => throw ExceptionUtil.InvalidEnumArgumentException(changes.RepeatType, nameof(changes.RepeatType))
        };

        ColorBgra32 startColor;
        ColorBgra32 endColor;
        // In alpha-only mode only the alpha of these colours is used later, so their colour
        // channels are left black.
        if (changes.IsAlphaOnly)
        {
            startColor = ColorBgra32.FromBgra(0, 0, 0, changes.ReverseColors ? (byte)0 : (byte)255);
            endColor = ColorBgra32.FromBgra(0, 0, 0, changes.ReverseColors ? (byte)255 : (byte)0);
        }
        else
        {
            startColor = changes.StartColor;
            endColor = changes.EndColor;
        }

        this.gradientSource = new GradientBitmapSource<ColorBgra32>(
            this.Size,
            shape,
            repeater,
            new GradientBlenders.ColorBgra32Blender(startColor, endColor, ditherSeed),
            changes.Antialiasing);
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.layerSource, disposing);
        base.Dispose(disposing);
    }

    protected override unsafe void OnCopyPixels(
        RegionPtr<ColorBgra32> dstContent,
        RegionPtr<ColorAlpha8>? dstMask,
        Point2Int32 renderOffset)
    {
        ThrowIfCancellationRequested();
        RectInt32 rect = new(renderOffset, new SizeInt32(dstContent.Width, dstContent.Height));
        // Multiplied as long so a large stride times height cannot overflow int before it becomes
        // a byte count.
        uint bufferSize = (uint)((long)dstContent.Stride * dstContent.Height);

        if (!this.changes.IsAlphaOnly)
        {
            this.gradientSource.CopyPixels(dstContent.Ptr, dstContent.Stride, bufferSize, rect);
        }
        else
        {
            // Holds one gradient value per pixel, packed with no row padding, so index y * width +
            // x matches the running counter i below.
            ColorBgra32[] alphas = new ColorBgra32[dstContent.Width * dstContent.Height];
            fixed (ColorBgra32* pAlphas = alphas)
            {
                this.gradientSource.CopyPixels(pAlphas, dstContent.Width * sizeof(ColorBgra32), (uint)(alphas.Length * sizeof(ColorBgra32)), rect);
            }

            ThrowIfCancellationRequested();
            // The layer's pixels are written straight into the output and then scaled in place.
            this.layerSource!.CopyPixels(dstContent.Ptr, dstContent.Stride, bufferSize, rect);

            int i = 0;
            foreach (var row in dstContent.Rows)
            {
                ColorBgra32* p = row.Ptr;
                for (int x = 0; x < dstContent.Width; ++x, ++p, ++i)
                {
                    // The two alphas are multiplied and divided by 255, rounding to nearest. Layer
                    // alpha 200 and gradient alpha 128 give (25600 + 127) / 255 = 100, and two
                    // alphas of 255 give 255 again.
                    ColorBgra32 c = *p;
                    *p = ColorBgra32.FromBgra(c.B, c.G, c.R, (byte)((c.A * alphas[i].A + 127) / 255));
                }
            }
        }

        ThrowIfCancellationRequested();
        // The mask is filled only when the caller asked for one.
        dstMask?.Fill(ColorAlpha8.Opaque);
    }
}
