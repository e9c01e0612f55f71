/*
 * Renders a gradient into pixel buffers. For each destination pixel, the shape turns image
 * coordinates into a raw lerp, the repeater bounds it, and the blender turns the bounded value
 * plus a per-pixel id into a pixel. The antialiased flag is fixed at construction. It picks
 * between one sample per pixel and an adaptive supersampler that averages several bounded samples
 * before blending. The shape, repeater and blender are stored as passed in and are only read while
 * rendering.
 */
using System;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Tools.Gradient;

internal sealed class GradientBitmapSource<TPixel>
    : BitmapSourceBase<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    private readonly GradientBlender<TPixel> gradientBlender;
    private readonly GradientShape gradientShape;
    private readonly GradientRepeater gradientRepeater;
    private readonly bool isAntialiased;

    public GradientBitmapSource(
        SizeInt32 size,
        GradientShape gradientShape,
        GradientRepeater gradientRepeater,
        GradientBlender<TPixel> gradientBlender,
        bool isAntiAliased
        ) : base(size)
    {
        this.gradientShape = gradientShape;
        this.gradientRepeater = gradientRepeater;
        this.gradientBlender = gradientBlender;
        this.isAntialiased = isAntiAliased;
    }

    protected override void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 renderOffset)
    {
        if (this.isAntialiased)
        {
            this.OnCopyPixelsAntiAliased(dst, renderOffset);
        }
        else
        {
            this.OnCopyPixelsNormal(dst, renderOffset);
        }
    }

    private unsafe void OnCopyPixelsNormal(RegionPtr<TPixel> dst, Point2Int32 renderOffset)
    {
        var sizeWidth = this.Size.Width;

        // Shape coordinates are in full-image space, while writes start at each row's first pixel,
        // so column renderOffset.X lands in dst column zero.
        var startX = renderOffset.X;
        var endX = renderOffset.X + dst.Width;

        foreach (var row in dst.Rows)
        {
            var y = row.Y + renderOffset.Y;
            var p = row.Ptr;
            // The id starts at y*dst.Width + renderOffset.X + 1 and rises by one per pixel. For
            // example, width 100, offset X 10 and y 3 give 311, 312 and so on.
            uint pixelID = GradientHelpers.GetPixelID(dst.Size, renderOffset, y);

            for (var x = startX; x < endX; ++x)
            {
                var lerp = this.gradientShape.ComputeLerp(x, y);
                var tOut = this.gradientRepeater.BoundLerp(lerp);
                var pixelValue = this.gradientBlender.GetGradientValue(tOut, pixelID);
                *p = pixelValue;
                ++p;
                pixelID = GradientHelpers.GetNextPixelID(pixelID);
            }
        }
    }

    private unsafe void OnCopyPixelsAntiAliased(RegionPtr<TPixel> dst, Point2Int32 renderOffset)
    {
        var sizeWidth = this.Size.Width;

        var startX = renderOffset.X;
        var endX = renderOffset.X + dst.Width;

        foreach (var row in dst.Rows)
        {
            var y = row.Y + renderOffset.Y;
            var p = row.Ptr;
            uint pixelID = GradientHelpers.GetPixelID(dst.Size, renderOffset, y);

            for (var x = startX; x < endX; ++x)
            {
                // Unlike the normal path, the repeater is applied to each sample inside
                // SuperSamplePixel, so the blender receives an average of already-bounded values.
                var lerp = this.SuperSamplePixel(x, y, 0.5f);
                var pixelValue = this.gradientBlender.GetGradientValue(lerp, pixelID);
                *p = pixelValue;
                ++p;
                pixelID = GradientHelpers.GetNextPixelID(pixelID);
            }
        }
    }

    /// <summary>
    /// Adaptive supersampling looks at four corners at ±offset from (x, y). A corner within 0.05 of
    /// the center contributes the center value. Any other corner is replaced by a recursive sample
    /// of that quadrant, centered at ±offset/2 with half the offset. The four contributions are
    /// averaged. With the initial offset 0.5, the first subdivision samples at ±0.25 and the next
    /// at ±0.125.
    /// </summary>
    private float SuperSamplePixel(float x, float y, float offset, int level = 0)
    {
        var centered = this.GetLerp(x, y);

        // level is bumped before the test, so calls entered at levels 0, 1 and 2 subdivide, and a
        // call entered at level 3 returns only its center.
        if ((level = level + 1) > 3)
        {
            return centered;
        }

        float mult = 0.25f;

        var topLeft = this.GetLerp(x - offset, y - offset);
        var topRight = this.GetLerp(x + offset, y - offset);
        var bottomLeft = this.GetLerp(x - offset, y + offset);
        var bottomRight = this.GetLerp(x + offset, y + offset);

        float shape = 0;

        float diff = offset * 0.5f;

        if (MathF.Abs(centered - topLeft) < 0.05f)
        {
            shape = shape + centered;
        }
        else
        {
            shape = shape + this.SuperSamplePixel(x - diff, y - diff, diff, level);
        }

        if (MathF.Abs(centered - topRight) < 0.05f)
        {
            shape = shape + centered;
        }
        else
        {
            shape = shape + this.SuperSamplePixel(x + diff, y - diff, diff, level);
        }

        if (MathF.Abs(centered - bottomLeft) < 0.05f)
        {
            shape = shape + centered;
        }
        else
        {
            shape = shape + this.SuperSamplePixel(x - diff, y + diff, diff, level);
        }

        if (MathF.Abs(centered - bottomRight) < 0.05f)
        {
            shape = shape + centered;
        }
        else
        {
            shape = shape + this.SuperSamplePixel(x + diff, y + diff, diff, level);
        }

        return shape * mult;
    }

    private float GetLerp(float x, float y)
    {
        var lerp = this.gradientShape.ComputeLerp(x, y);
        return this.gradientRepeater.BoundLerp(lerp);
    }
}
