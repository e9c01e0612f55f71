/*
 * Sets up a bicubic resize of an 8-bit alpha renderer to a new width and height. The constructor
 * maps the center of each destination column and row to a source coordinate in r2sCacheX and
 * r2sCacheY. It then turns the fractional part of each coordinate into four kernel weights per
 * column and per row, stored in rxCache and ryCache. The weight arrays are computed from the
 * coordinate arrays, so the coordinate arrays must be filled first.
 */
using System;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    public sealed class ResizeBicubicRendererAlpha8
        : IRenderer<ColorAlpha8>
    {
        private static readonly ISurfaceAllocator<ColorAlpha8> allocator = SurfaceAllocator.Alpha8;

        private int width;
        private int height;

        private IRenderer<ColorAlpha8> source;
        private int sourceWidth;
        private int sourceHeight;

        /// <summary>
        /// Four weights per destination column, at index (tap + 1) + column * 4 for taps -1 through
        /// 2 around the floored source coordinate; ryCache uses the same layout per row.
        /// </summary>
        private double[] rxCache;
        private double[] ryCache;

        private double[] r2sCacheX;    // render-space to source-space
        private double[] r2sCacheY;    // render-space to source-space

        public int Width
        {
            get
            {
                return this.width;
            }
        }

        public int Height
        {
            get
            {
                return this.height;
            }
        }

        private double RenderToSourceX(double x)
        {
            return (x * this.sourceWidth) / this.Width;
        }

        private double RenderToSourceY(double y)
        {
            return (y * this.sourceHeight) / this.Height;
        }

        private double SourceToRenderX(double x)
        {
            return (x * this.Width) / this.sourceWidth;
        }

        private double SourceToRenderY(double y)
        {
            return (y * this.Height) / this.sourceHeight;
        }

        /// <summary>
        /// Cube of x, or zero for negative x; R is built from these clipped cubes.
        /// </summary>
        private static double P(double x)
        {
            return x >= 0 ? (x * x * x) : 0;
        }

        /// <summary>
        /// Combines clipped cubes at x + 2, x + 1, x and x - 1 with factors 1, -4, 6, -4 and
        /// divides by 6; for example R(0.5) = (15.625 - 13.5 + 0.75 - 0) / 6 ≈ 0.479.
        /// </summary>
        private static double R(double x)
        {
            return (P(x + 2) - 4 * P(x + 1) + 6 * P(x) - 4 * P(x - 1)) / 6.0;
        }

        private double[] ComputeRxCache()
        {
            double[] rxCache = new double[4 * this.Width];

            for (int r = 0; r < this.Width; ++r)
            {
                double curCoord = this.r2sCacheX[r];
                double floorCoord = Math.Floor(curCoord);
                // Fraction past the floored sample, in [0, 1); the four weights for a column
                // depend only on this value.
                double distCoord = curCoord - floorCoord;

                for (int i = -1; i <= 2; ++i)
                {
                    double rx = R(i - distCoord);
                    int idx = (i + 1) + (r * 4);
                    rxCache[idx] = rx;
                }
            }

            return rxCache;
        }

        private double[] ComputeRyCache()
        {
            double[] ryCache = new double[4 * this.Height];

            for (int r = 0; r < this.Height; ++r)
            {
                double curCoord = this.r2sCacheY[r];
                double floorCoord = Math.Floor(curCoord);
                double distCoord = curCoord - floorCoord;

                for (int i = -1; i <= 2; ++i)
                {
                    double ry = R(distCoord - i);
                    int idx = (i + 1) + (r * 4);
                    ryCache[idx] = ry;
                }
            }

            return ryCache;
        }

        public ResizeBicubicRendererAlpha8(IRenderer<ColorAlpha8> source, int newWidth, int newHeight)
        {
            this.width = newWidth;
            this.height = newHeight;

            this.source = source;
            this.sourceWidth = this.source.Width;
            this.sourceHeight = this.source.Height;

            this.r2sCacheY = new double[this.Height];

            for (int y = 0; y < this.Height; ++y)
            {
                // Maps the pixel center y + 0.5 into source space and subtracts 0.5 so the result
                // is measured from source pixel centers; halving 100 rows to 50 gives row 0 → 0.5,
                // halfway between source rows 0 and 1.
                this.r2sCacheY[y] = RenderToSourceY(y + 0.5) - 0.5;
            }

            this.r2sCacheX = new double[this.Width];

            for (int x = 0; x < this.Width; ++x)
            {
                this.r2sCacheX[x] = RenderToSourceX(x + 0.5) - 0.5;
            }

            // Must run after the coordinate arrays are filled, because both weight computations
            // read them.
            this.rxCache = ComputeRxCache();
            this.ryCache = ComputeRyCache();
        }
    }
}
