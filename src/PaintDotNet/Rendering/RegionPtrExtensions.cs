/*
 * Extension helpers for pixel regions. The masking and transparent-color helpers pass straight to
 * PixelKernels. The three bilinear samplers read the four pixels around a float coordinate and mix
 * them with 8-bit fixed-point weights through ColorBgra.BlendColors4W16IP. They differ only at the
 * edges: GetBilinearSample treats outside pixels as zero, GetBilinearSampleClamped pins the
 * coordinate inside and then calls it, and GetBilinearSampleWrapped tiles the region. NaN or
 * infinite coordinates yield the default color.
 */
using PaintDotNet.Imaging;
using System;
using System.Linq;

namespace PaintDotNet.Rendering
{
    internal static class RegionPtrExtensions
    {
        public static void ClearTransparentColors(this RegionPtr<ColorBgra32> region)
        {
            PixelKernels.ClearTransparentColors(region);
        }

        /// <summary>
        /// Gets a color sample out of the region via bilinear interpolation.
        /// </summary>
        public static unsafe ColorBgra32 GetBilinearSample(this RegionPtr<ColorBgra32> region, float x, float y)
        {
            if (!float.IsFinite(x) || !float.IsFinite(y))
            {
                return default;
            }

            byte* pScan0 = (byte*)region.Ptr;
            int width = region.Width;
            int height = region.Height;
            int stride = region.Stride;

            float sampleX = x;
            float sampleY = y;

            // The lower bound is -1 because a coordinate such as -0.5 still overlaps column or row
            // 0, which then contributes half its weight.
            if (sampleX > -1 && sampleY > -1 && sampleX < width && sampleY < height)
            {
                int left = (int)MathF.Floor(sampleX);
                // The fractional part is scaled to 0..255. For example, x = 2.25 gives left = 2,
                // fracX = 64 and negFracX = 192.
                uint fracX = (uint)(256 * (sampleX - left));
                uint negFracX = 256 - fracX;

                int top = (int)MathF.Floor(sampleY);
                uint fracY = (uint)(256 * (sampleY - top));
                uint negFracY = 256 - fracY;

                // Each pair adds to 256, so the four weights always total 65536. With fracX = 64
                // and fracY = 128 they are 24576, 8192, 24576 and 8192.
                uint ul_weight = negFracX * negFracY; // upper-left
                uint ur_weight = fracX * negFracY; // upper-right
                uint ll_weight = negFracX * fracY; // lower-left
                uint lr_weight = fracX * fracY; // lower-right

                int lt_x = left;
                int rt_x = left + 1;

                int up_y = top;
                int lw_y = top + 1;

                // Row pointers may lie outside the buffer when up_y is -1 or lw_y equals height.
                // They are dereferenced only after the checks below.
                ColorBgra* pUpperRow = (ColorBgra*)(pScan0 + ((long)up_y * stride));
                ColorBgra* pLowerRow = (ColorBgra*)(pScan0 + ((long)lw_y * stride));

                // A neighbor is read only if it has weight and lies inside the region. Otherwise
                // zero is used, so samples fade toward zero near the edges.
                ColorBgra ulPixel = (ul_weight > 0) && (lt_x >= 0) && (up_y >= 0) ? pUpperRow[lt_x] : ColorBgra.Zero;
                ColorBgra urPixel = (ur_weight > 0) && (rt_x < width) && (up_y >= 0) ? pUpperRow[rt_x] : ColorBgra.Zero;
                ColorBgra llPixel = (ll_weight > 0) && (lt_x >= 0) && (lw_y < height) ? pLowerRow[lt_x] : ColorBgra.Zero;
                ColorBgra lrPixel = (lr_weight > 0) && (rt_x < width) && (lw_y < height) ? pLowerRow[rt_x] : ColorBgra.Zero;

                ColorBgra finalPixel = ColorBgra.BlendColors4W16IP(ulPixel, ul_weight, urPixel, ur_weight, llPixel, ll_weight, lrPixel, lr_weight);

                return finalPixel;
            }
            else
            {
                return ColorBgra32.Zero;
            }
        }

        public static ColorBgra32 GetBilinearSampleClamped(this RegionPtr<ColorBgra32> region, float x, float y)
        {
            if (!float.IsFinite(x) || !float.IsFinite(y))
            {
                return default;
            }

            int width = region.Width;
            int height = region.Height;

            // Pinning to [0, width - 1] keeps every weighted neighbor inside. At x = width - 1,
            // fracX is 0, so the column past the edge gets no weight.
            float clampedX = System.Math.Clamp(x, 0, width - 1);
            float clampedY = System.Math.Clamp(y, 0, height - 1);

            return region.GetBilinearSample(clampedX, clampedY);
        }

        public static unsafe ColorBgra32 GetBilinearSampleWrapped(this RegionPtr<ColorBgra32> region, float x, float y)
        {
            if (!float.IsFinite(x) || !float.IsFinite(y))
            {
                return default;
            }

            int width = region.Width;
            int height = region.Height;

            float sampleX = x;
            float sampleY = y;

            // There is no range check here, because any left or top is folded back into the region
            // below.
            int left = (int)MathF.Floor(sampleX);
            uint fracX = (uint)(256 * (sampleX - left));
            uint negFracX = 256 - fracX;

            int top = (int)MathF.Floor(sampleY);
            uint fracY = (uint)(256 * (sampleY - top));
            uint negFracY = 256 - fracY;

            uint ul_weight = negFracX * negFracY; // upper-left
            uint ur_weight = fracX * negFracY; // upper-right
            uint ll_weight = negFracX * fracY; // lower-left
            uint lr_weight = fracX * fracY; // lower-right

            int lt_x;
            if (left < 0)
            {
                // % keeps the dividend's sign, so this maps negatives into 0..width-1. With width
                // = 10, left = -3 gives 9 + (-2 % 10) = 7.
                lt_x = width - 1 + ((left + 1) % width);
            }
            else
            {
                lt_x = left % width;
            }
            // Column 0 is the right neighbor of the last column, and likewise for rows below, so
            // the image tiles seamlessly.
            int rt_x = (lt_x == (width - 1)) ? 0 : lt_x + 1;

            int up_y;
            if (top < 0)
            {
                up_y = height - 1 + ((top + 1) % height);
            }
            else
            {
                up_y = top % height;
            }
            int lw_y = (up_y == (height - 1)) ? 0 : up_y + 1;

            ColorBgra* pUpperRow = (ColorBgra*)region.Rows[up_y].Ptr;
            ColorBgra* pLowerRow = (ColorBgra*)region.Rows[lw_y].Ptr;

            ColorBgra ulPixel = pUpperRow[lt_x];
            ColorBgra urPixel = pUpperRow[rt_x];
            ColorBgra llPixel = pLowerRow[lt_x];
            ColorBgra lrPixel = pLowerRow[rt_x];

            ColorBgra finalPixel = ColorBgra.BlendColors4W16IP(ulPixel, ul_weight, urPixel, ur_weight, llPixel, ll_weight, lrPixel, lr_weight);

            return finalPixel;
        }

        public static void Multiply(this RegionPtr<ColorAlpha8> region, RegionPtr<ColorAlpha8> mask)
        {
            PixelKernels.MultiplyAlpha8ByAlpha8(region, mask);
        }

        public static void MultiplyAlphaChannel(this RegionPtr<ColorBgra> region, RegionPtr<ColorAlpha8> mask)
        {
            PixelKernels.MultiplyBgra32ByAlpha8(region.Cast<ColorBgra32>(), mask);
        }

        public static void MultiplyAlphaChannel(this RegionPtr<ColorBgra32> region, RegionPtr<ColorAlpha8> mask)
        {
            PixelKernels.MultiplyBgra32ByAlpha8(region, mask);
        }
    }
}
