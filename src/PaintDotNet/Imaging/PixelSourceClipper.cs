/*
 * Pairs a pixel source with a rectangle that must lie inside it; the format is passed through from
 * the source.
 */
using System;
using PaintDotNet.Rendering;
using PhotoSauce.MagicScaler;

namespace PaintDotNet.Imaging;

internal sealed partial class PixelSourceClipper
    : IPixelSource
{
    private readonly IPixelSource source;
    private readonly RectInt32 sourceRect;

    public PixelSourceClipper(IPixelSource source, RectInt32 sourceRect)
    {
        var sourceBounds = new RectInt32(0, 0, source.Width, source.Height);

        // For example, a 100×50 source with rectangle (90, 0, 20, 10) reaches x = 110 and is
        // rejected.
        if (!sourceBounds.Contains(sourceRect))
        {
            throw new ArgumentOutOfRangeException(nameof(sourceRect), $"{nameof(sourceRect)} ({sourceRect}) is not within {nameof(source)}'s bounds ({sourceBounds})");
        }

        this.source = source;
        this.sourceRect = sourceRect;
    }

    /// <summary>
    /// Clipping changes only which area is read, not the pixel format.
    /// </summary>
    public Guid Format => this.source.Format;
}
