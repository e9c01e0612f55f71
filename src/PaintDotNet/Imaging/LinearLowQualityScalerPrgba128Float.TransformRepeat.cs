/*
 * Scales a premultiplied float bitmap to a new size by bilinear interpolation. For each request,
 * OnCopyPixels first finds which source columns the tile can touch. It then walks the destination
 * rows, keeping the two source rows around the current sample in pooled one-row buffers and
 * fetching from the source only when those rows change. Each output pixel blends four cached
 * neighbours, with weights taken from the fractional source position and the same weights on all
 * four channels. Render pixel x samples source position (x + 0.5) × sourceWidth / renderWidth −
 * 0.5, clamped to the source edges.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.Collections;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed partial class LinearLowQualityScalerPrgba128Float
        : BitmapSourceBase<ColorPrgba128Float>,
          IBitmapSourceTransform<ColorPrgba128Float>
    {
        /// <summary>
        /// Holds its own reference to the source, which Dispose releases; both sizes are stored as
        /// ints for the coordinate mapping.
        /// </summary>
        public LinearLowQualityScalerPrgba128Float(IBitmapSource<ColorPrgba128Float> source, SizeInt32 newSize)
            : base(newSize)
        {
            this.source = source.CreateRefT();

            this.renderWidth = newSize.Width;
            this.renderHeight = newSize.Height;

            SizeInt32 sourceSize = source.Size;
            this.sourceWidth = sourceSize.Width;
            this.sourceHeight = sourceSize.Height;
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref source, disposing);

            base.Dispose(disposing);
        }

        public IBitmapSource<ColorPrgba128Float> Source => source;

        protected override unsafe void OnCopyPixels(RegionPtr<ColorPrgba128Float> dst, Point2Int32 renderOffset)
        {
            int renderPositionX1 = renderOffset.X;
            int renderPositionY1 = renderOffset.Y;
            int renderPositionX2 = renderPositionX1 + dst.Width;
            int renderPositionY2 = renderPositionY1 + dst.Height;

            // Find boundaries in floating source space with 1-pixel guard band padding
            double guardPositionX1 = RenderToSourceX(renderPositionX1) - 1.0;
            double guardPositionY1 = RenderToSourceY(renderPositionY1) - 1.0;
            double guardPositionX2 = RenderToSourceX(renderPositionX2) + 2.0;
            double guardPositionY2 = RenderToSourceY(renderPositionY2) + 2.0;

            // The guard band of one column before and two after covers the half-pixel centre shift
            // and the second neighbour column. Example: source width 100, render width 200, and a
            // tile at X 0 with width 50 give −1, clamped to 0, and 25 + 2 = 27, so 27 columns are
            // cached. The rightmost sample, 49.5 × 0.5 − 0.5 = 24.25, needs columns 24 and 25.
            int sourceOriginX = Math.Clamp((int)Math.Floor(guardPositionX1), 0, sourceWidth - 1);
            int sourceOriginY = Math.Clamp((int)Math.Floor(guardPositionY1), 0, sourceHeight - 1);
            int sourceMaxX = Math.Clamp((int)Math.Ceiling(guardPositionX2), 0, sourceWidth);
            int sourceMaxY = Math.Clamp((int)Math.Ceiling(guardPositionY2), 0, sourceHeight);

            int cacheWidth = sourceMaxX - sourceOriginX;

            // Two cached source rows: the upper and the lower row of the current sample pair
            using var row1Ticket = RegionPtrPool.Shared.Use<ColorPrgba128Float>(cacheWidth, 1);
            RegionPtr<ColorPrgba128Float> row1Region = row1Ticket.Region;
            ExtentPtr<Vector4> row1 = row1Region.Row0.Extent.Cast<Vector4>();
            // int.MinValue matches no real row, so the first destination row always fetches both
            // rows.
            int row1SourceY = int.MinValue;

            using var row2Ticket = RegionPtrPool.Shared.Use<ColorPrgba128Float>(cacheWidth, 1);
            RegionPtr<ColorPrgba128Float> row2Region = row2Ticket.Region;
            ExtentPtr<Vector4> row2 = row2Region.Row0.Extent.Cast<Vector4>();
            int row2SourceY = int.MinValue;

            // Iterate over pixels in the destination buffer block where this source tile data will be applied
            foreach (var dstRow in dst.Cast<Vector4>().Rows)
            {
                int renderPositionY = dstRow.Y + renderOffset.Y;

                // Example with a source height of 100 and a render height of 200: render row 0
                // maps to −0.25, which is clamped to row 0 with fraction 0. Render row 3 maps to
                // 1.25, which gives rows 1 and 2 with fraction 0.25.
                double sourcePositionY = RenderToSourceY((double)renderPositionY + 0.5) - 0.5;
                int sourcePositionRow = (int)Math.Floor(Math.Clamp(sourcePositionY, 0.0, sourceHeight - 1.0));
                // On the last source row both cached rows are the same row, so edge pixels repeat
                // instead of reading past the bottom.
                int sourcePositionRow2 = Math.Min(sourcePositionRow + 1, sourceHeight - 1);

                // Reuse an already fetched row where possible
                if (row1SourceY != sourcePositionRow)
                {
                    // When the sample steps down by one source row, the old lower row becomes the
                    // new upper row, so a copy replaces a fetch.
                    if (sourcePositionRow == row2SourceY)
                    {
                        row2.CopyTo(row1);
                    }
                    else
                    {
                        source.CopyPixels(row1Region, new Point2Int32(sourceOriginX, sourcePositionRow));
                    }

                    row1SourceY = sourcePositionRow;
                }

                if (row2SourceY != sourcePositionRow2)
                {
                    // The rows match at the bottom edge, and when the upper row was just fetched.
                    if (sourcePositionRow2 == row1SourceY)
                    {
                        row1.CopyTo(row2);
                    }
                    else
                    {
                        source.CopyPixels(row2Region, new Point2Int32(sourceOriginX, sourcePositionRow2));
                    }

                    row2SourceY = sourcePositionRow2;
                }

                // The fraction is taken from the clamped position, so it stays within [0, 1)
                // at the edges and the weights stay within [0, 1].
                float fractionY = (float)(Math.Clamp(sourcePositionY, 0.0, sourceHeight - 1.0) - sourcePositionRow);
                float oneMinusFractionY = 1.0f - fractionY;

                Vector4* buffer = dstRow.GetAddressOfElement(0);

                for (int renderPositionX = 0; renderPositionX < dst.Width; ++renderPositionX)
                {
                    int renderX = renderPositionX + renderOffset.X;
                    double sourcePositionX = RenderToSourceX((double)renderX + 0.5) - 0.5;

                    int sourcePositionCol = (int)Math.Floor(Math.Clamp(sourcePositionX, 0.0, sourceWidth - 1.0));
                    int sourcePositionCol2 = Math.Min(sourcePositionCol + 1, sourceWidth - 1);

                    float fractionX = (float)(Math.Clamp(sourcePositionX, 0.0, sourceWidth - 1.0) - sourcePositionCol);
                    float oneMinusFractionX = 1.0f - fractionX;

                    // The four weights sum to 1 in exact arithmetic, so the division below only
                    // evens out float rounding.
                    float resampleWeight00 = oneMinusFractionY * oneMinusFractionX;
                    float resampleWeight01 = oneMinusFractionY * fractionX;
                    float resampleWeight10 = fractionY * oneMinusFractionX;
                    float resampleWeight11 = fractionY * fractionX;

                    // Indices are relative to the cache origin; the guard band keeps them below
                    // cacheWidth.
                    Vector4 color00 = row1[sourcePositionCol - sourceOriginX];
                    Vector4 color01 = row1[sourcePositionCol2 - sourceOriginX];
                    Vector4 color10 = row2[sourcePositionCol - sourceOriginX];
                    Vector4 color11 = row2[sourcePositionCol2 - sourceOriginX];

                    Vector4 pixel =
                        ((color00 * resampleWeight00) +
                         (color01 * resampleWeight01) +
                         (color10 * resampleWeight10) +
                         (color11 * resampleWeight11)) / (resampleWeight00 + resampleWeight01 + resampleWeight10 + resampleWeight11);

                    *buffer = pixel;

                    buffer++;
                }
            }
        }

        /// <summary>
        /// Plain ratio scaling with no centre offset; the callers add and subtract the half pixel.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private double RenderToSourceX(double x) => (x * sourceWidth) / renderWidth;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private double RenderToSourceY(double y) => (y * sourceHeight) / renderHeight;
    }
}
