/*
 * Downscales a single-channel coverage renderer by area averaging. Each destination pixel maps to
 * a rectangle in source space, and its value is the mean of the source pixels under that
 * rectangle, weighted by how much of each pixel it covers. The constructor builds one table per
 * axis giving the source-space position of each destination pixel edge. Rendering reads those
 * tables for the requested region, fetches the covering source rectangle once, and then sums edge
 * columns, edge rows, fully covered interior pixels and four corners for each output pixel.
 * Regions whose source rectangle is too large are first split into quadrants and rendered
 * recursively.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Drawing;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal sealed class ResizeSuperSamplingRendererAlpha8
        : IRenderer<ColorAlpha8>
    {
        private readonly IRenderer<ColorAlpha8> source;
        private readonly int sourceWidth;
        private readonly int sourceHeight;
        private readonly int width;
        private readonly int height;

        /// <summary>
        /// Edge tables: destination pixel i spans table entries i to i + 1 in source space. For
        /// source width 10 and Width 4, the X table is 0, 2.5, 5, 7.5, 10.
        /// </summary>
        private readonly float[] renderToSourceX;
        private readonly float[] renderToSourceY;

        /// <summary>
        /// Limit, counted in source pixels, on the rectangle fetched for one pass before the
        /// destination region is split.
        /// </summary>
        private const int maxTileSize = 16384;

        public ResizeSuperSamplingRendererAlpha8(IRenderer<ColorAlpha8> source, int newWidth, int newHeight)
        {
            this.source = source;

            this.sourceWidth = source.Width;
            this.sourceHeight = source.Height;

            this.width = newWidth;
            this.height = newHeight;

            // Equal sizes are allowed; a larger size in either dimension throws before any table
            // is built.
            if (newWidth > sourceWidth || newHeight > sourceHeight)
            {
                throw new ArgumentOutOfRangeException($"source.Size={source.Size()}, newSize={new SizeInt32(newWidth, newHeight)}, but the new size must be smaller");
            }

            // Each entry is computed in double and stored as float. Height + 1 and Width + 1
            // entries are needed so that the far edge of the last row or column, which equals the
            // source size, has an entry.
            this.renderToSourceY = LookupTable.Create<float>(0, Height + 1, ry => (float)((double)ry * sourceHeight / Height));
            this.renderToSourceX = LookupTable.Create<float>(0, Width + 1, rx => (float)((double)rx * sourceWidth / Width));
        }

        public int Width => width;

        public int Height => height;

        /// <summary>
        /// renderOffset places dstCropped within the full Width by Height destination. The tables
        /// are indexed with absolute positions up to offset plus size, so the region must lie
        /// inside that destination.
        /// </summary>
        public unsafe void __InternalRenderDoNotCall__Use_RendererExtentions_RenderMethod_Instead(ISurface<ColorAlpha8> dstCropped, Point2Int32 renderOffset)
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
            // Example: source width 10, Width 4, renderOffset.X 1 and dstWidth 2 read entries 2.5
            // and 7.5, giving source columns 2 through 7 and srcWidth 6.
            int srcAbsLeft = (int)MathF.Floor(renderToSourceX_dstAbsLeft);
            int srcAbsTop = (int)MathF.Floor(renderToSourceY_dstAbsTop);
            // BitDecrement moves the right and bottom edges just below their value. An edge
            // landing exactly on an integer, such as 10.0, then does not pull in a column or row
            // that the region never covers.
            int srcAbsRight = (int)MathF.Floor(MathF.BitDecrement(renderToSourceX_dstAbsRight));
            int srcAbsBottom = (int)MathF.Floor(MathF.BitDecrement(renderToSourceY_dstAbsBottom));
            int srcWidth = srcAbsRight - srcAbsLeft + 1;
            int srcHeight = srcAbsBottom - srcAbsTop + 1;

            // If we need too much memory allocated to perform the super-sample, then split the destination
            // into 4 quadrants, and render them separately.
            if (srcWidth * srcHeight > maxTileSize && dstWidth > 1 && dstHeight > 1)
            {
                // One window over dstCropped is reused for all four quadrants, with its Bounds set
                // before each recursive call; each call recomputes its own source rectangle and
                // may split again. Both dimensions must exceed 1 because halving a dimension of 1
                // gives an empty quadrant.
                var cropped = new MutableSurfaceWindow<ColorAlpha8>(dstCropped, RectInt32.Zero);

                // Upper-left
                var ul = new RectInt32(0, 0, dstWidth >> 1, dstHeight >> 1);
                // With dstWidth 5 and dstHeight 3 the quadrants are 2x1, 3x1, 2x2 and 3x2, so the
                // right and bottom parts take the odd pixel.
                cropped.Bounds = ul;
                this.__InternalRenderDoNotCall__Use_RendererExtentions_RenderMethod_Instead(cropped, new Point2Int32(renderOffset.X + ul.X, renderOffset.Y + ul.Y));

                // Upper-Right
                var ur = new RectInt32(ul.Right, 0, dstWidth - ul.Width, dstHeight >> 1);
                cropped.Bounds = ur;
                this.__InternalRenderDoNotCall__Use_RendererExtentions_RenderMethod_Instead(cropped, new Point2Int32(renderOffset.X + ur.X, renderOffset.Y + ur.Y));

                // Lower-Left
                var ll = new RectInt32(0, ul.Bottom, dstWidth >> 1, dstHeight - ul.Height);
                cropped.Bounds = ll;
                this.__InternalRenderDoNotCall__Use_RendererExtentions_RenderMethod_Instead(cropped, new Point2Int32(renderOffset.X + ll.X, renderOffset.Y + ll.Y));

                // Lower-Right
                var lr = new RectInt32(ur.Left, ur.Bottom, ur.Width, ll.Height);
                cropped.Bounds = lr;
                this.__InternalRenderDoNotCall__Use_RendererExtentions_RenderMethod_Instead(cropped, new Point2Int32(renderOffset.X + lr.X, renderOffset.Y + lr.Y));

                // The quadrants have written every pixel of the region, so the sampling pass is
                // skipped.
                return;
            }

            byte* pDstScan0 = (byte*)dstCropped.Scan0.ToPointer();
            int dstStride = dstCropped.Stride;

            // Fetched once for the whole region and disposed when the method returns. Every read
            // below subtracts srcAbsLeft and srcAbsTop to turn absolute source coordinates into
            // this surface's coordinates.
            using var src = this.source.UseTileOrToSurface(new RectInt32(srcAbsLeft, srcAbsTop, srcWidth, srcHeight));
            byte* pSrcScan0 = (byte*)src.Scan0.ToPointer();
            int srcStride = src.Stride;
            int srcSurfaceWidth = src.Width;
            int srcSurfaceHeight = src.Height;

            for (int dy = 0; dy < dstHeight; ++dy)
            {
                // Compute the samples for y
                int renderToSourceYIndex = dy + renderOffset.Y;
                float renderToSourceY_ry = renderToSourceY[renderToSourceYIndex];
                float renderToSourceY_roundedDown0 = MathF.Floor(renderToSourceY_ry);
                // Row sampling is shared by the whole output row. weight0 is the part of row srcY0
                // inside the span, which is 1 minus the fractional part of ry.
                float renderToSourceY_weight0 = 1.0f - (renderToSourceY_ry - renderToSourceY_roundedDown0);
                int srcY0 = (int)renderToSourceY_roundedDown0;

                float renderToSourceY_ryNext = renderToSourceY[renderToSourceYIndex + 1];
                // srcY1 is the last row the span touches, and weight1 is the part of it inside the
                // span. With ry 2.5 and ryNext 5: srcY0 is 2 with weight 0.5, srcY1 is 4 with
                // weight 1, and row 3 is fully covered.
                float renderToSourceY_roundedDown1 = MathF.Floor(MathF.BitDecrement(renderToSourceY_ryNext));
                float renderToSourceY_weight1 = renderToSourceY_ryNext - renderToSourceY_roundedDown1;
                int srcY1 = (int)renderToSourceY_roundedDown1;
                // When the span starts and ends in one row, that row takes the whole span length
                // as its weight, and weight1 becomes 0 so the reads of srcY1 below add nothing.
                if (srcY1 == srcY0)
                {
                    renderToSourceY_weight0 = renderToSourceY_ryNext - renderToSourceY_ry;
                    renderToSourceY_weight1 = 0;
                }

                // The row offset is multiplied in 64-bit so that row index times stride cannot
                // overflow int.
                byte* pDstRow = (byte*)((nint)pDstScan0 + (long)dy * (long)dstStride);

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
                    float renderToSourceX_weight1 = renderToSourceX_rxNext - renderToSourceX_roundedDown1;
                    int srcX1 = (int)renderToSourceX_roundedDown1;
                    // Same single-column case as for rows: column srcX0 takes the full width and
                    // weight1 becomes 0.
                    if (srcX1 == srcX0)
                    {
                        renderToSourceX_weight0 = renderToSourceX_rxNext - renderToSourceX_rx;
                        renderToSourceX_weight1 = 0;
                    }

                    float aSum = (0);

                    // Colors are premultipled by alpha/coverage
                    // Pixel values are weighted by the ratio of the sample area and alpha premultiplication
                    // argb = SrcPixelColor * SrcPixelAlpha * OverlapArea
                    // a = SrcPixelAlpha * OverlapArea

                    if (srcY0 + 1 < srcY1)
                    {
                        // Rows srcY0 + 1 through srcY1 - 1 are fully covered vertically. Their
                        // pixels in edge columns srcX0 and srcX1 are therefore weighted by the
                        // horizontal weights alone. These loops count rows and step the pointer by
                        // one stride each time.
                        byte* pSrcRow_srcY0 = (byte*)((nint)pSrcScan0 + (long)(srcY0 + 1 - srcAbsTop) * (long)srcStride);

                        // Left column
                        {
                            byte* pSrcPixel_srcY_srcX0 = pSrcRow_srcY0 + (srcX0 - srcAbsLeft);

                            for (int x0 = srcY0 + 1; x0 < srcY1; ++x0)
                            {
                                float a = (float)(*pSrcPixel_srcY_srcX0);

                                float paWeight = a * renderToSourceX_weight0;

                                aSum += paWeight;

                                pSrcPixel_srcY_srcX0 += src.Stride;
                            }
                        }

                        // Right column
                        {
                            byte* pSrcPixel_srcY_srcX1 = pSrcRow_srcY0 + (srcX1 - srcAbsLeft);

                            for (int x1 = srcY0 + 1; x1 < srcY1; ++x1)
                            {
                                float a = (float)(*pSrcPixel_srcY_srcX1);

                                float paWeight = a * renderToSourceX_weight1;

                                aSum += paWeight;

                                pSrcPixel_srcY_srcX1 += src.Stride;
                            }
                        }
                    }

                    // Are there full pixels between srcY0 and srcY1 and between srcX0 and srcX1?
                    if (srcX0 + 1 < srcX1)
                    {
                        // Top pixels
                        byte* pSrcPixel_srcY0_srcX = (byte*)((nint)pSrcScan0 + (long)(srcY0 - srcAbsTop) * (long)srcStride) + (srcX0 + 1 - srcAbsLeft);

                        // Columns srcX0 + 1 through srcX1 - 1 in edge rows srcY0 and srcY1 are
                        // weighted by the vertical weights alone. These loops count columns and
                        // step one byte each.
                        for (int y0 = srcX0 + 1; y0 < srcX1; ++y0)
                        {
                            float a = (float)(*pSrcPixel_srcY0_srcX);

                            float paWeight = a * renderToSourceY_weight0;

                            aSum += paWeight;

                            ++pSrcPixel_srcY0_srcX;
                        }

                        // Bottom pixels
                        byte* pSrcPixel_srcY1_srcX = (byte*)((nint)pSrcScan0 + (long)(srcY1 - srcAbsTop) * (long)srcStride) + (srcX0 + 1 - srcAbsLeft);

                        for (int y1 = srcX0 + 1; y1 < srcX1; ++y1)
                        {
                            float a = (float)(*pSrcPixel_srcY1_srcX);

                            float paWeight = a * renderToSourceY_weight1;

                            aSum += paWeight;

                            ++pSrcPixel_srcY1_srcX;
                        }
                    }

                    // Do finally any full pixels that are wholely interior, e.g. containing no fractional weights
                    if ((srcY0 + 1 < srcY1 && srcX0 + 1 < srcX1))
                    {
                        // Pixels inside both edge rows and edge columns have weight 1 and are
                        // added directly, row by row.
                        byte* pSrcRow_srcY0 = (byte*)((nint)pSrcScan0 + (long)(srcY0 + 1 - srcAbsTop) * (long)srcStride) + (srcX0 + 1 - srcAbsLeft);

                        for (int x0 = srcY0 + 1; x0 < srcY1; ++x0)
                        {
                            byte* pSrcPixel_srcY_srcX0 = pSrcRow_srcY0;

                            for (int y0 = srcX0 + 1; y0 < srcX1; ++y0)
                            {
                                float a = (float)*pSrcPixel_srcY_srcX0;
                                aSum += a;

                                ++pSrcPixel_srcY_srcX0;
                            }

                            pSrcRow_srcY0 = (byte*)((byte*)(pSrcRow_srcY0) + srcStride);
                        }
                    }

                    // Per inner loop: 1 multiply, 1 add.

                    float value;
                    // The four corner pixels always contribute, each weighted by its row weight
                    // times its column weight. When srcX1 equals srcX0 or srcY1 equals srcY0, the
                    // repeated corner reads the same pixel with a zero weight.
                    byte a00 = ((byte*)((nint)pSrcScan0 + (long)(srcY0 - srcAbsTop) * (long)srcStride))[srcX0 - srcAbsLeft];
                    value = (float)a00;
                    aSum += (value * (renderToSourceY_weight0 * renderToSourceX_weight0));

                    byte a01 = ((byte*)((nint)pSrcScan0 + (long)(srcY0 - srcAbsTop) * (long)srcStride))[srcX1 - srcAbsLeft];
                    value = (float)a01;
                    aSum += (value * (renderToSourceY_weight0 * renderToSourceX_weight1));

                    byte a10 = ((byte*)((nint)pSrcScan0 + (long)(srcY1 - srcAbsTop) * (long)srcStride))[srcX0 - srcAbsLeft];
                    value = (float)a10;
                    aSum += (value * (renderToSourceY_weight1 * renderToSourceX_weight0));

                    byte a11 = ((byte*)((nint)pSrcScan0 + (long)(srcY1 - srcAbsTop) * (long)srcStride))[srcX1 - srcAbsLeft];
                    value = (float)a11;
                    aSum += (value * (renderToSourceY_weight1 * renderToSourceX_weight1));

                    // Scale from coverage [0, totalAreaSquared]
                    float rcpTotalWeight = (renderToSourceX_rxNext - renderToSourceX_rx) *
                                           (renderToSourceY_ryNext - renderToSourceY_ry);

                    // The weights sum to the span area used as divisor, so this gives the
                    // area-weighted mean coverage. For the x example, 0.5 + 1 + 1 equals 5 - 2.5.
                    // 0.5 is added before ClampToByte produces the output byte.
                    byte finalA = FloatUtil.ClampToByte(((aSum / rcpTotalWeight) + 0.5f));

                    *pDstRow = finalA;

                    ++pDstRow;
                }
            }
        }
    }
}
