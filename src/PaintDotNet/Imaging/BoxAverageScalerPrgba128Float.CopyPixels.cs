/*
 * Box-average resampling that fills each destination row in turn. For each output row, only the
 * source rows its span touches are copied into a single pinned row buffer, one at a time. Every
 * output column adds that row's overlapping pixels into its own pinned sum and weight slots. Those
 * slots are reused and cleared for every output row. A source row is therefore fetched again for
 * each output row that covers it.
 */
using System;
using System.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed partial class BoxAverageScalerPrgba128Float
{
    /// <summary>
    /// Each output pixel is the average of the source area it covers (the source scaled onto the
    /// output's size), every source pixel weighted by how much of it lies inside that area. The
    /// pixels are premultiplied, so channels and alpha average alike. Source rows are read one at
    /// a time; each output row gathers its weighted sums and weights and then divides.
    /// </summary>
    protected override unsafe void OnCopyPixels(RegionPtr<ColorPrgba128Float> dst, Point2Int32 srcOffset)
    {
        SizeInt32 dstSize = this.Size;
        int srcWidth = this.sourceSize.Width;
        int srcHeight = this.sourceSize.Height;
        // Nothing to average here, and returning also keeps scaleX and scaleY from being zero or
        // undefined.
        if (dst.Width == 0 || dst.Height == 0 || srcWidth == 0 || srcHeight == 0)
        {
            return;
        }

        // For example, a 100-pixel source onto 40 output pixels gives scaleX 2.5, so output column
        // 1 covers source span 2.5 to 5.0.
        double scaleX = (double)srcWidth / dstSize.Width;
        double scaleY = (double)srcHeight / dstSize.Height;

        ColorPrgba128Float[] sourceRow = new ColorPrgba128Float[srcWidth];
        Vector4[] sums = new Vector4[dst.Width];
        float[] weights = new float[dst.Width];

        fixed (ColorPrgba128Float* pSourceRow = sourceRow)
        fixed (Vector4* pSums = sums)
        fixed (float* pWeights = weights)
        {
            RegionPtr<ColorPrgba128Float> sourceRowRegion = new RegionPtr<ColorPrgba128Float>(pSourceRow, new SizeInt32(srcWidth, 1), srcWidth * sizeof(ColorPrgba128Float));

            for (int dy = 0; dy < dst.Height; ++dy)
            {
                Array.Clear(sums);
                Array.Clear(weights);

                int outY = srcOffset.Y + dy;
                double top = outY * scaleY;
                // The clamp keeps the last output row's span from reaching past the source edge.
                double bottom = Math.Min(srcHeight, (outY + 1) * scaleY);

                for (int sy = (int)Math.Floor(top); sy < bottom && sy < srcHeight; ++sy)
                {
                    // This is the overlap of source row sy with [top, bottom). With top 2.5 and
                    // bottom 5.0, row 2 weighs 0.5 and rows 3 and 4 weigh 1.
                    double weightY = Math.Min(sy + 1, bottom) - Math.Max(sy, top);
                    if (weightY <= 0)
                    {
                        continue;
                    }

                    // Only one source row is buffered, so each covered row is read fresh here.
                    this.source.CopyPixels(sourceRowRegion, new Point2Int32(0, sy));

                    for (int dx = 0; dx < dst.Width; ++dx)
                    {
                        int outX = srcOffset.X + dx;
                        double left = outX * scaleX;
                        double right = Math.Min(srcWidth, (outX + 1) * scaleX);

                        for (int sx = (int)Math.Floor(left); sx < right && sx < srcWidth; ++sx)
                        {
                            double weightX = Math.Min(sx + 1, right) - Math.Max(sx, left);
                            if (weightX <= 0)
                            {
                                continue;
                            }

                            // The pixel's weight is the area of its overlap with the output
                            // pixel's box.
                            float weight = (float)(weightX * weightY);
                            pSums[dx] += (Vector4)pSourceRow[sx] * weight;
                            pWeights[dx] += weight;
                        }
                    }
                }

                // Turns each column's weighted sum into an average by its total weight.
                DivideInPlace(new ExtentPtr<Vector4>(pSums, dst.Width), new ExtentPtr<float>(pWeights, dst.Width));

                // Destination rows are located through Stride rather than Width.
                ColorPrgba128Float* pDstRow = (ColorPrgba128Float*)((byte*)dst.Ptr + ((nint)dy * dst.Stride));
                for (int dx = 0; dx < dst.Width; ++dx)
                {
                    pDstRow[dx] = (ColorPrgba128Float)pSums[dx];
                }
            }
        }
    }
}
