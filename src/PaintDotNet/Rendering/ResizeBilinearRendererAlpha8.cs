/*
 * Resizes an 8-bit alpha renderer to a new size with bilinear filtering, rendering on demand into
 * whatever destination tile a caller supplies. The constructor stores, for each destination column
 * and row, the source coordinate of its pixel center. Render turns the tile's offset into a source
 * rectangle with a small margin and has the source render that rectangle into a temporary surface.
 * It then blends the four neighboring samples of each output pixel with 8-bit fixed-point weights.
 * The coordinate arrays are indexed by absolute destination position, so a tile must lie inside
 * Width by Height.
 */
using System;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.MemoryManagement;
using PaintDotNet.SystemLayer;

namespace PaintDotNet.Rendering
{
    internal sealed unsafe class ResizeBilinearRendererAlpha8
        : Disposable, IRenderer<ColorAlpha8>
    {
        /// <summary>
        /// The source size is read once in the constructor and used for all coordinate scaling
        /// afterwards.
        /// </summary>
        private IRenderer<ColorAlpha8> source;
        private int sourceWidth;
        private int sourceHeight;

        private int width;
        public int Width
        {
            get
            {
                return this.width;
            }
        }

        private int height;
        public int Height
        {
            get
            {
                return this.height;
            }
        }

        private double[] r2sCacheX;    // render-space to source-space
        private double[] r2sCacheY;    // render-space to source-space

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

        private static readonly ISurfaceAllocator<ColorAlpha8> allocator = SurfaceAllocator.Alpha8;

        public void Render(ISurface<ColorAlpha8> dstCropped, Point2Int32 renderOffset)
        {
            double[] r2sCacheXLocal = this.r2sCacheX;
            double[] r2sCacheYLocal = this.r2sCacheY;

            int renderWidth = dstCropped.Width;
            int renderHeight = dstCropped.Height;

            int renderLeft = renderOffset.X;
            int renderTop = renderOffset.Y;
            int renderRight = renderLeft + renderWidth;
            int renderBottom = renderTop + renderHeight;

            // Widens the source span by one pixel before and two after, so the neighbors that
            // tile-edge pixels interpolate from are included.
            double sourceLeftD = RenderToSourceX(renderLeft) - 1;
            double sourceTopD = RenderToSourceY(renderTop) - 1;
            double sourceRightD = RenderToSourceX(renderRight) + 2;
            double sourceBottomD = RenderToSourceY(renderBottom) + 2;

            // Left and top are clamped to the last valid index, right and bottom to the size. With
            // sourceWidth 100, Width 50 and a tile from x 10 to 20, the span is 20 - 1 = 19 to 40
            // + 2 = 42, so the buffer is 23 columns wide.
            int sourceLeft = Int32Util.Clamp((int)Math.Floor(sourceLeftD), 0, this.sourceWidth - 1);
            int sourceTop = Int32Util.Clamp((int)Math.Floor(sourceTopD), 0, this.sourceHeight - 1);
            int sourceRight = Int32Util.Clamp((int)Math.Ceiling(sourceRightD), 0, this.sourceWidth);
            int sourceBottom = Int32Util.Clamp((int)Math.Ceiling(sourceBottomD), 0, this.sourceHeight);

            int sourceWidth1 = (sourceRight - sourceLeft);
            int sourceHeight1 = (sourceBottom - sourceTop);

            using (ISurfaceRef<ColorAlpha8> srcRef = allocator.Allocate(sourceWidth1, sourceHeight1, AllocationOptions.ZeroFillNotRequired))
            {
                // Get the unclipped region of the source, unscaled
                ISurface<ColorAlpha8> srcBuf = srcRef;

                byte* srcBufBase = (byte*)srcBuf.Scan0.ToPointer();
                int srcBufStridePixels = srcBuf.Stride;
                int srcBufWidth = srcBuf.Width;
                int srcBufHeight = srcBuf.Height;

                // Rendering with the span's top-left corner as the offset makes buffer pixel (0,
                // 0) the source pixel (sourceLeft, sourceTop).
                this.source.Render(srcBuf, new Point2Int32(sourceLeft, sourceTop));

                // Render from this buffer into our output
                for (int y = 0; y < renderHeight; ++y)
                {
                    int sysY = y + renderOffset.Y;
                    // The cache index is the absolute destination row; subtracting sourceTop makes
                    // the coordinate relative to the buffer.
                    double sourceYD = r2sCacheYLocal[sysY] - sourceTop;
                    byte* renderDstRow = (byte*)dstCropped.GetRowPointer(y).ToPointer();

                    for (int x = 0; x <= (renderWidth - 1); ++x)
                    {
                        int sysX = x + renderOffset.X;
                        double sourceXD = r2sCacheXLocal[sysX] - sourceLeft;

                        float sxf = (float)sourceXD;
                        float syf = (float)sourceYD;

                        float sourceXF = sxf;
                        float sourceYF = syf;

                        // Clamping to the buffer edges repeats the border pixels for coordinates
                        // before the first center. For example, enlarging 50 columns to 100 maps
                        // column 0 to -0.25, which becomes 0.
                        float sourceXFC = FloatUtil.Clamp(sourceXF, 0, srcBufWidth - 1);
                        float sourceYFC = FloatUtil.Clamp(sourceYF, 0, srcBufHeight - 1);

                        float bXF = sourceXFC;
                        float bYF = sourceYFC;

                        if (bXF > -1 && bYF > -1 && bXF < srcBufWidth && bYF < srcBufHeight)
                        {
                            int bXI = (int)Math.Floor(bXF);
                            // Fraction scaled to 0..255; for example, 2.25 gives bXI 2, bXFrac 64
                            // and bXIntFrac 192.
                            uint bXFrac = (uint)(256 * (bXF - bXI));
                            uint bXIntFrac = 256 - bXFrac;

                            int bYI = (int)Math.Floor(bYF);
                            uint bYFrac = (uint)(256 * (bYF - bYI));
                            uint bYIntFrac = 256 - bYFrac;

                            // The four products always sum to 256 * 256 = 65536. Continuing the
                            // example with a y fraction of 0.5 (128 and 128), c0W = 192 * 128 =
                            // 24576 and c1W = 64 * 128 = 8192.
                            uint c0W = (bXIntFrac * bYIntFrac);
                            uint c1W = (bXFrac * bYIntFrac);
                            uint c2W = (bXIntFrac * bYFrac);
                            uint c3W = (bXFrac * bYFrac);

                            int bXI0 = bXI;
                            int bXI1 = bXI + 1;
                            int bYI0 = bYI;
                            int bYI1 = bYI + 1;

                            byte* bRow0 = srcBufBase + (bYI0 * srcBufStridePixels);
                            byte* bRow1 = srcBufBase + (bYI1 * srcBufStridePixels);

                            // A tap is read only when its weight is nonzero and its index is
                            // inside the buffer; otherwise alpha 0 is used. At the clamped far
                            // edge, bXI = srcBufWidth - 1 with bXFrac 0, so c1W and c3W are 0 and
                            // column bXI + 1 is never read.
                            ColorAlpha8 pixelC0 = c0W > 0 && bXI0 >= 0 && bYI0 >= 0 ?
                                *(ColorAlpha8*)(bRow0 + (bXI0 * sizeof(ColorAlpha8))) :
                                new ColorAlpha8(0);

                            ColorAlpha8 pixelC1 = c1W > 0 && bXI1 < srcBufWidth && bYI0 >= 0 ?
                                *(ColorAlpha8*)(bRow0 + (bXI1 * sizeof(ColorAlpha8))) :
                                new ColorAlpha8(0);

                            ColorAlpha8 pixelC2 = c2W > 0 && bXI0 >= 0 && bYI1 < srcBufHeight ?
                                *(ColorAlpha8*)(bRow1 + (bXI0 * sizeof(ColorAlpha8))) :
                                new ColorAlpha8(0);

                            ColorAlpha8 pixelC3 = c3W > 0 && bXI1 < srcBufWidth && bYI1 < srcBufHeight ?
                                *(ColorAlpha8*)(bRow1 + (bXI1 * sizeof(ColorAlpha8))) :
                                new ColorAlpha8(0);

                            // Blend colors
                            ColorAlpha8 oc = ColorAlpha8.Blend4W16IP(pixelC0, c0W, pixelC1, c1W, pixelC2, c2W, pixelC3, c3W);

                            // Destination pixels are single bytes, so the blended alpha is stored
                            // directly at column x.
                            renderDstRow[x] = oc.A;
                        }
                        else
                        {
                            renderDstRow[x] = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds only the coordinate arrays; Render does all sampling and blending.
        /// </summary>
        public ResizeBilinearRendererAlpha8(IRenderer<ColorAlpha8> source, int newWidth, int newHeight)
        {
            this.source = source;
            this.sourceWidth = this.source.Width;
            this.sourceHeight = this.source.Height;

            this.width = newWidth;
            this.height = newHeight;

            this.r2sCacheY = new double[this.Height];

            for (int y = 0; y < this.Height; ++y)
            {
                // Same pixel-center mapping as the bicubic renderer: doubling 50 rows to 100 maps
                // row 0 to 0.5 * 50 / 100 - 0.5 = -0.25, which Render clamps to source row 0.
                this.r2sCacheY[y] = RenderToSourceY(y + 0.5) - 0.5;
            }

            this.r2sCacheX = new double[this.Width];

            for (int x = 0; x < this.Width; ++x)
            {
                this.r2sCacheX[x] = RenderToSourceX(x + 0.5) - 0.5;
            }
        }
    }
}
