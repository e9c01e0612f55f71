using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Tools;
using System;
using System.Collections.Generic;

namespace PaintDotNet;

/// <summary>
/// The selection as a bitmap of coverage (255 inside, 0 outside), for the tools that clip pixels
/// to it: the committed polygons (continuation combined in) under a given transform in place of
/// the interim one, aliased (a pixel is in when its centre is) or antialiased (the share of 4×4
/// samples in it). The bitmap is made when first read; the last one asked for is kept until the
/// polygons change.
/// </summary>
partial class Selection
{
    private (Point2Double[][] Base, Point2Double[][] Continuation, SelectionRenderingQuality Quality, Matrix3x2Double Transform, Result<IBitmapSource<ColorAlpha8>> Mask)? cachedClippingMaskBitmap;

    public Result<IBitmapSource<ColorAlpha8>> GetCachedLazyClippingMaskBitmapSource(SelectionRenderingQuality quality, Matrix3x2Double transform)
    {
        var cached = this.cachedClippingMaskBitmap;

        if (cached is { } c
            && ReferenceEquals(c.Base, this.basePolygons)
            && ReferenceEquals(c.Continuation, this.continuationPolygons)
            && c.Quality == quality
            && c.Transform == transform)
        {
            return c.Mask;
        }

        Point2Double[][] basePolygons = this.basePolygons;
        Point2Double[][] continuationPolygons = this.continuationPolygons;
        SelectionCombineMode combineMode = this.continuationCombineMode;

        Result<IBitmapSource<ColorAlpha8>> mask = LazyResult.New<IBitmapSource<ColorAlpha8>>(() =>
        {
            Point2Double[][] combined = continuationPolygons.Length == 0
                ? basePolygons
                : Combine(basePolygons, combineMode, continuationPolygons);

            return new PolygonCoverageMaskSource(
                TransactedToolChanges.MaxMaxRenderBounds.Size,
                transform.IsIdentity ? combined : Transform(combined, transform),
                quality == SelectionRenderingQuality.Antialiased ? 4 : 1);
        });

        this.cachedClippingMaskBitmap = (basePolygons, continuationPolygons, quality, transform, mask);
        return mask;
    }

    /// <summary>
    /// The coverage of polygons (nonzero winding rule) sampled n×n times in each pixel, at the
    /// centres of the n×n cells the pixel divides into.
    /// </summary>
    private sealed class PolygonCoverageMaskSource(SizeInt32 size, Point2Double[][] polygons, int samplesPerAxis)
        : BitmapSourceBase<ColorAlpha8>(size)
    {
        protected override unsafe void OnCopyPixels(RegionPtr<ColorAlpha8> dst, Point2Int32 srcOffset)
        {
            int width = dst.Width;
            int n = samplesPerAxis;
            int maxCount = n * n;
            int[] counts = new int[width];
            List<(double X, int Winding)> crossings = new();

            for (int y = 0; y < dst.Height; ++y)
            {
                Array.Clear(counts);

                for (int sy = 0; sy < n; ++sy)
                {
                    double sampleY = srcOffset.Y + y + ((sy + 0.5) / n);
                    GeometryList.GetCrossings(polygons, sampleY, crossings);
                    int winding = 0;

                    for (int i = 0; i < crossings.Count - 1; ++i)
                    {
                        winding += crossings[i].Winding;

                        if (winding == 0)
                        {
                            continue;
                        }

                        // Inside from this crossing to the next: count the samples of each pixel whose
                        // x lies in [x0, x1).
                        double x0 = crossings[i].X - srcOffset.X;
                        double x1 = crossings[i + 1].X - srcOffset.X;
                        int firstSample = Math.Max(0, (int)Math.Ceiling((x0 * n) - 0.5));
                        int endSample = Math.Min(width * n, (int)Math.Ceiling((x1 * n) - 0.5));

                        for (int s = firstSample; s < endSample; ++s)
                        {
                            ++counts[s / n];
                        }
                    }
                }

                ColorAlpha8* pRow = (ColorAlpha8*)((byte*)dst.Ptr + ((nint)y * dst.Stride));

                for (int x = 0; x < width; ++x)
                {
                    pRow[x] = new ColorAlpha8((byte)((counts[x] * 255 + (maxCount / 2)) / maxCount));
                }
            }
        }
    }
}
