/*
 * Downscales a BGRA renderer by area averaging with alpha-weighted color. Each destination pixel
 * spans a rectangle of source space. Its alpha is the area-weighted mean of source alpha, and each
 * color channel is the mean weighted by both overlap area and source alpha. The constructor builds
 * one table per axis with the source-space position of each destination edge. OnRender reads those
 * tables for the requested region, fetches the covering source rectangle once, and accumulates
 * edge columns, edge rows, interior pixels and four corners per output pixel. Large regions over a
 * source that is not a surface are split into quadrants first.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Drawing;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal sealed class ResizeSuperSamplingRendererBgra
        : RendererBgraBase
    {
        private readonly IRenderer<ColorBgra> source;

        /// <summary>
        /// Entry i is i times source size over new size, the source-space position of destination
        /// edge i. Destination pixel i therefore spans entries i and i + 1; with source height 9
        /// and Height 3, the Y table is 0, 3, 6, 9.
        /// </summary>
        private readonly float[] renderToSourceX;
        private readonly float[] renderToSourceY;

        /// <summary>
        /// Limit, counted in source pixels of four bytes each, on the rectangle fetched for one
        /// pass.
        /// </summary>
        private const int maxTileSize = 1024 * 64;

        public ResizeSuperSamplingRendererBgra(IRenderer<ColorBgra> source, int newWidth, int newHeight)
            : base(newWidth, newHeight)
        {
            this.source = source;

            int sourceWidth = source.Width;
            int sourceHeight = source.Height;

            // Each dimension must be the same size or smaller; anything larger throws before the
            // tables are built.
            if (newWidth > sourceWidth || newHeight > sourceHeight)
            {
                throw new ArgumentOutOfRangeException($"source.Size={source.Size()}, newSize={new SizeDouble(newWidth, newHeight)}, but the new size must be smaller");
            }

            // The lambdas read Width and Height, which the base constructor received before this
            // body runs. Height + 1 entries give the bottom edge of the last row an entry equal to
            // the source height.
            this.renderToSourceY = LookupTable.Create<float>(0, Height + 1, ry => (float)((double)ry * sourceHeight / Height));
            this.renderToSourceX = LookupTable.Create<float>(0, Width + 1, rx => (float)((double)rx * sourceWidth / Width));
        }

        /// <summary>
        /// renderOffset places dstCropped within the full destination, and the tables are indexed
        /// with absolute positions up to offset plus size.
        /// </summary>
        protected override unsafe void OnRender(ISurface<ColorBgra> dstCropped, Point2Int32 renderOffset)
        {
            float[] renderToSourceX = this.renderToSourceX;
            float[] renderToSourceY = this.renderToSourceY;

            int dstWidth = dstCropped.Width;
            int dstHeight = dstCropped.Height;

            int dstAbsLeft = renderOffset.X;
            int dstAbsTop = renderOffset.Y;
            int dstAbsRight = dstAbsLeft + dstWidth;
            int dstAbsBottom = dstAbsTop + dstHeight;

            // Using the absolute bounds for the cropped destination, determine the bounds in n source space
            // that we have to sample from.
            float renderToSourceX_dstAbsLeft = renderToSourceX[dstAbsLeft];
            float renderToSourceY_dstAbsTop = renderToSourceY[dstAbsTop];
            float renderToSourceX_dstAbsRight = renderToSourceX[dstAbsRight];
            float renderToSourceY_dstAbsBottom = renderToSourceY[dstAbsBottom];
            // Example with the Y table 0, 3, 6, 9: renderOffset.Y 2 and dstHeight 1 read entries 6
            // and 9. BitDecrement brings 9 just under 9, so the bottom row is 8, not 9 (past the
            // covered area), and srcHeight is 3.
            int srcAbsLeft = (int)MathF.Floor(renderToSourceX_dstAbsLeft);
            int srcAbsTop = (int)MathF.Floor(renderToSourceY_dstAbsTop);
            int srcAbsRight = (int)MathF.Floor(MathF.BitDecrement(renderToSourceX_dstAbsRight));
            int srcAbsBottom = (int)MathF.Floor(MathF.BitDecrement(renderToSourceY_dstAbsBottom));
            int srcWidth = srcAbsRight - srcAbsLeft + 1;
            int srcHeight = srcAbsBottom - srcAbsTop + 1;

            // If we need too much memory allocated to perform the super-sample, then split the destination
            // into 4 quadrants, and render them separately.
            if (!(this.source is ISurface<ColorBgra>) && srcWidth * srcHeight > maxTileSize && dstWidth > 1 && dstHeight > 1)
            {
                // The split is not taken when the source is an ISurface<ColorBgra>. It is also not
                // taken for a region one pixel wide or tall, because halving a dimension of 1
                // would leave an empty quadrant. One window is reused, with its Bounds reset
                // before each call.
                var cropped = new MutableSurfaceWindow<ColorBgra>(dstCropped, RectInt32.Zero);

                // Upper-left
                var ul = new RectInt32(0, 0, dstWidth >> 1, dstHeight >> 1);
                cropped.Bounds = ul;
                // Each recursive call gets an absolute offset, recomputes its own source
                // rectangle, and may split again.
                OnRender(cropped, new Point2Int32(renderOffset.X + ul.X, renderOffset.Y + ul.Y));

                // Upper-Right
                var ur = new RectInt32(ul.Right, 0, dstWidth - ul.Width, dstHeight >> 1);
                cropped.Bounds = ur;
                OnRender(cropped, new Point2Int32(renderOffset.X + ur.X, renderOffset.Y + ur.Y));

                // Lower-Left
                var ll = new RectInt32(0, ul.Bottom, dstWidth >> 1, dstHeight - ul.Height);
                cropped.Bounds = ll;
                OnRender(cropped, new Point2Int32(renderOffset.X + ll.X, renderOffset.Y + ll.Y));

                // Lower-Right
                var lr = new RectInt32(ur.Left, ur.Bottom, ur.Width, ll.Height);
                cropped.Bounds = lr;
                OnRender(cropped, new Point2Int32(renderOffset.X + lr.X, renderOffset.Y + lr.Y));

                // The quadrants have covered the whole region, so no sampling happens at this
                // level.
                return;
            }


            byte* pDstScan0 = (byte*)dstCropped.Scan0.ToPointer();
            int dstStride = dstCropped.Stride;

            // Fetched once for the region and disposed at return. Reads below subtract srcAbsLeft
            // and srcAbsTop to address this surface.
            using var src = this.source.UseTileOrToSurface(new RectInt32(srcAbsLeft, srcAbsTop, srcWidth, srcHeight));
            byte* pSrcScan0 = (byte*)src.Scan0.ToPointer();
            int srcStride = src.Stride;

            for (int dy = 0; dy < dstHeight; ++dy)
            {
                // Compute the samples for y
                int renderToSourceYIndex = dy + renderOffset.Y;
                float renderToSourceY_ry = renderToSourceY[renderToSourceYIndex];
                float renderToSourceY_roundedDown0 = MathF.Floor(renderToSourceY_ry);
                // weight0 is the share of row srcY0 inside the span, 1 minus the fractional part
                // of ry. With ry 2.5 and ryNext 5, srcY0 is 2 with weight 0.5, srcY1 is 4 with
                // weight 1, and row 3 is interior.
                float renderToSourceY_weight0 = 1.0f - (renderToSourceY_ry - renderToSourceY_roundedDown0);
                int srcY0 = (int)renderToSourceY_roundedDown0;

                float renderToSourceY_ryNext = renderToSourceY[renderToSourceYIndex + 1];
                float renderToSourceY_roundedDown1 = MathF.Floor(MathF.BitDecrement(renderToSourceY_ryNext));
                // When both ends fall in one row, weight1 is 0 so that row is not counted twice,
                // and weight0 keeps 1 minus the fraction of ry. With equal sizes, ry 3 and ryNext
                // 4 give srcY0 = srcY1 = 3 and weight0 1, matching the span length.
                float renderToSourceY_weight1 = renderToSourceY_roundedDown1 == renderToSourceY_roundedDown0 ? 0.0f : renderToSourceY_ryNext - renderToSourceY_roundedDown1;
                int srcY1 = (int)renderToSourceY_roundedDown1;

                // The row offset is multiplied in 64-bit so that large strides cannot overflow
                // int.
                ColorBgra32* pDstRow = (ColorBgra32*)((nint)pDstScan0 + (long)dy * (long)dstStride);

                for (int dx = 0; dx < dstWidth; ++dx)
                {
                    // Compute the samples for x
                    int renderToSourceXIndex = dx + renderOffset.X;
                    float renderToSourceX_rx = renderToSourceX[renderToSourceXIndex];
                    float renderToSourceX_roundedDown0 = MathF.Floor(renderToSourceX_rx);
                    float renderToSourceX_weight0 = 1.0f - (renderToSourceX_rx - renderToSourceX_roundedDown0);
                    int srcX0 = (int)renderToSourceX_roundedDown0;

                    float renderToSourceX_rxNext = renderToSourceX[renderToSourceXIndex + 1];
                    float renderToSourceX_roundedDown1 = MathF.Floor(MathF.BitDecrement(renderToSourceX_rxNext));
                    // Same single-column handling for x: weight1 is 0 when the span ends in column
                    // srcX0.
                    float renderToSourceX_weight1 = renderToSourceX_roundedDown1 == renderToSourceX_roundedDown0 ? 0.0f : renderToSourceX_rxNext - renderToSourceX_roundedDown1;
                    int srcX1 = (int)renderToSourceX_roundedDown1;

                    float bSum = 0;
                    float gSum = 0;
                    float rSum = 0;
                    float aSum = 0;

                    // Colors are premultipled by alpha/coverage
                    // Pixel values are weighted by the ratio of the sample area and alpha premultiplication
                    // argb = SrcPixelColor * SrcPixelAlpha * OverlapArea
                    // a = SrcPixelAlpha * OverlapArea

                    if (srcY0 + 1 < srcY1)
                    {
                        // Rows strictly between srcY0 and srcY1 are fully covered vertically.
                        // Their pixels in edge columns srcX0 and srcX1 carry only the horizontal
                        // weight, times source alpha.
                        ColorBgra32* pSrcRow_srcY0 = (ColorBgra32*)((nint)pSrcScan0 + (long)(srcY0 + 1 - srcAbsTop) * (long)srcStride);

                        // Left column
                        {
                            ColorBgra32* pSrcPixel_srcY_srcX0 = pSrcRow_srcY0 + (srcX0 - srcAbsLeft);

                            for (int x0 = srcY0 + 1; x0 < srcY1; ++x0)
                            {
                                float bgraPreWeight = pSrcPixel_srcY_srcX0->A * renderToSourceX_weight0;
                                float paWeight = bgraPreWeight;

                                bSum += pSrcPixel_srcY_srcX0->B * bgraPreWeight;
                                gSum += pSrcPixel_srcY_srcX0->G * bgraPreWeight;
                                rSum += pSrcPixel_srcY_srcX0->R * bgraPreWeight;
                                aSum += paWeight;

                                // The pointer is cast to bytes so that adding the stride moves it
                                // exactly one row down in the same column.
                                pSrcPixel_srcY_srcX0 = (ColorBgra32*)((byte*)(pSrcPixel_srcY_srcX0) + src.Stride);
                            }
                        }

                        // Right column
                        {
                            ColorBgra32* pSrcPixel_srcY_srcX1 = pSrcRow_srcY0 + (srcX1 - srcAbsLeft);

                            for (int x1 = srcY0 + 1; x1 < srcY1; ++x1)
                            {
                                float bgraPreWeight = pSrcPixel_srcY_srcX1->A * renderToSourceX_weight1;
                                float paWeight = bgraPreWeight;

                                bSum += pSrcPixel_srcY_srcX1->B * bgraPreWeight;
                                gSum += pSrcPixel_srcY_srcX1->G * bgraPreWeight;
                                rSum += pSrcPixel_srcY_srcX1->R * bgraPreWeight;
                                aSum += paWeight;

                                pSrcPixel_srcY_srcX1 = (ColorBgra32*)((byte*)(pSrcPixel_srcY_srcX1) + src.Stride);
                            }
                        }
                    }

                    // Are there full pixels between srcY0 and srcY1 and between srcX0 and srcX1?
                    if (srcX0 + 1 < srcX1)
                    {
                        // Top pixels
                        ColorBgra32* pSrcPixel_srcY0_srcX = (ColorBgra32*)((nint)pSrcScan0 + (long)(srcY0 - srcAbsTop) * (long)srcStride) + (srcX0 + 1 - srcAbsLeft);

                        // Columns strictly between srcX0 and srcX1 in edge rows srcY0 and srcY1
                        // carry only the vertical weight; these loops advance one pixel at a time.
                        for (int y0 = srcX0 + 1; y0 < srcX1; ++y0)
                        {
                            float bgraPreWeight = pSrcPixel_srcY0_srcX->A * renderToSourceY_weight0;
                            float paWeight = bgraPreWeight;

                            bSum += pSrcPixel_srcY0_srcX->B * bgraPreWeight;
                            gSum += pSrcPixel_srcY0_srcX->G * bgraPreWeight;
                            rSum += pSrcPixel_srcY0_srcX->R * bgraPreWeight;
                            aSum += paWeight;

                            ++pSrcPixel_srcY0_srcX;
                        }

                        // Bottom pixels
                        ColorBgra32* pSrcPixel_srcY1_srcX = (ColorBgra32*)((nint)pSrcScan0 + (long)(srcY1 - srcAbsTop) * (long)srcStride) + (srcX0 + 1 - srcAbsLeft);

                        for (int y1 = srcX0 + 1; y1 < srcX1; ++y1)
                        {
                            float bgraPreWeight = pSrcPixel_srcY1_srcX->A * renderToSourceY_weight1;
                            float paWeight = bgraPreWeight;

                            bSum += pSrcPixel_srcY1_srcX->B * bgraPreWeight;
                            gSum += pSrcPixel_srcY1_srcX->G * bgraPreWeight;
                            rSum += pSrcPixel_srcY1_srcX->R * bgraPreWeight;
                            aSum += paWeight;

                            ++pSrcPixel_srcY1_srcX;
                        }
                    }
                    // Do finally any full pixels that are wholely interior, e.g. containing no fractional weights
                    if ((srcY0 + 1 < srcY1 && srcX0 + 1 < srcX1))
                    {
                        ColorBgra32* pSrcRow_srcY0 = (ColorBgra32*)((nint)pSrcScan0 + (long)(srcY0 + 1 - srcAbsTop) * (long)srcStride) + (srcX0 + 1 - srcAbsLeft);

                        for (int x0 = srcY0 + 1; x0 < srcY1; ++x0)
                        {
                            ColorBgra32* pSrcPixel_srcY_srcX0 = pSrcRow_srcY0;

                            for (int y0 = srcX0 + 1; y0 < srcX1; ++y0)
                            {
                                // Interior pixels cover one full unit of area, so their weight is
                                // their alpha alone.
                                float bgraPreWeight = pSrcPixel_srcY_srcX0->A;

                                bSum += pSrcPixel_srcY_srcX0->B * bgraPreWeight;
                                gSum += pSrcPixel_srcY_srcX0->G * bgraPreWeight;
                                rSum += pSrcPixel_srcY_srcX0->R * bgraPreWeight;
                                aSum += bgraPreWeight;

                                ++pSrcPixel_srcY_srcX0;
                            }

                            pSrcRow_srcY0 = (ColorBgra32*)((byte*)(pSrcRow_srcY0) + srcStride);
                        }
                    }

                    // Per inner loop: 3 multiplies, 4 adds.

                    float value;
                    // The four corners are always added, each weighted by row weight times column
                    // weight times alpha. A corner repeated because srcX1 equals srcX0 or srcY1
                    // equals srcY0 gets zero weight.
                    ColorBgra32 pixel00 = ((ColorBgra32*)((nint)pSrcScan0 + (long)(srcY0 - srcAbsTop) * (long)srcStride))[srcX0 - srcAbsLeft];
                    value = pixel00.A * renderToSourceY_weight0 * renderToSourceX_weight0;
                    bSum += pixel00.B * value;
                    gSum += pixel00.G * value;
                    rSum += pixel00.R * value;
                    aSum += value;

                    ColorBgra32 pixel01 = ((ColorBgra32*)((nint)pSrcScan0 + (long)(srcY0 - srcAbsTop) * (long)srcStride))[srcX1 - srcAbsLeft];
                    value = pixel01.A * renderToSourceY_weight0 * renderToSourceX_weight1;
                    bSum += pixel01.B * value;
                    gSum += pixel01.G * value;
                    rSum += pixel01.R * value;
                    aSum += value;

                    ColorBgra32 pixel10 = ((ColorBgra32*)((nint)pSrcScan0 + (long)(srcY1 - srcAbsTop) * (long)srcStride))[srcX0 - srcAbsLeft];
                    value = pixel10.A * renderToSourceY_weight1 * renderToSourceX_weight0;
                    bSum += pixel10.B * value;
                    gSum += pixel10.G * value;
                    rSum += pixel10.R * value;
                    aSum += value;

                    ColorBgra32 pixel11 = ((ColorBgra32*)((nint)pSrcScan0 + (long)(srcY1 - srcAbsTop) * (long)srcStride))[srcX1 - srcAbsLeft];
                    value = pixel11.A * renderToSourceY_weight1 * renderToSourceX_weight1;
                    bSum += pixel11.B * value;
                    gSum += pixel11.G * value;
                    rSum += pixel11.R * value;
                    aSum += value;

                    // Scale from coverage [0, totalAreaSquared]
                    float rcpTotalWeight = (renderToSourceX_rxNext - renderToSourceX_rx) *
                                           (renderToSourceY_ryNext - renderToSourceY_ry);

                    // The area weights sum to the span area, so aSum divided by it is the mean
                    // source alpha over the footprint. 0.5 is added before ClampToByte makes the
                    // alpha byte.
                    byte finalA = FloatUtil.ClampToByte(((aSum / rcpTotalWeight) + 0.5f));

                    // A zero alpha byte is written as all-zero bits, and the color division is
                    // skipped.
                    if (finalA == 0)
                    {
                        pDstRow->Bgra = 0;
                    }
                    else
                    {
                        // Dividing by aSum removes the alpha weighting. For example, an opaque red
                        // pixel and a fully transparent pixel with equal coverage give red 255:
                        // the transparent pixel adds nothing to rSum or aSum, while alpha averages
                        // to about half.
                        float finalB = (bSum / aSum) + 0.5f;
                        float finalG = (gSum / aSum) + 0.5f;
                        float finalR = (rSum / aSum) + 0.5f;
                        byte finalBByte = FloatUtil.ClampToByte(finalB);
                        byte finalGByte = FloatUtil.ClampToByte(finalG);
                        byte finalRByte = FloatUtil.ClampToByte(finalR);
                        // B goes in the low byte, then G, R and A in successively higher bytes of
                        // the 32-bit value.
                        pDstRow->Bgra = (finalBByte | ((uint)finalGByte << 8) | ((uint)finalRByte << 16) | ((uint)finalA << 24));
                    }

                    ++pDstRow;
                }
            }
        }
    }
}
