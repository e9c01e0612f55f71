/*
 * Samples a BGRA pixel region at fractional coordinates by bilinear blending of the four
 * surrounding pixels with 8-bit fixed-point weights. GetBilinearSample treats pixels outside the
 * region as default. GetBilinearSampleClamped pulls the coordinates inside first and then reuses
 * it, and GetBilinearSampleWrapped tiles the region in both directions. Non-finite coordinates
 * give default in all three.
 */
using System.Runtime.CompilerServices;

#pragma warning disable IDE0060 // Remove unused parameter
namespace PaintDotNet.Imaging
{
    internal static class RegionPtrExtensions
    {
        public static unsafe ColorBgra32 GetBilinearSample(this RegionPtr<ColorBgra32> region, float x, float y)
        {
            if (!float.IsFinite(x) || !float.IsFinite(y))
            {
                return default;
            }

            byte* dataPtr = (byte*)region.Ptr;
            int width = region.Width;
            int height = region.Height;
            int stride = region.Stride;

            float dx = x;
            float dy = y;

            // Coordinates in (-1, width) and (-1, height) still touch at least one pixel; anything
            // else returns default.
            if (dx > -1.0f &&
                dy > -1.0f &&
                dx < width &&
                dy < height)
            {
                int ix = (int)float.Floor(dx);
                // u is the fraction scaled to 0..255 and ud is its complement. Example: x = 2.25
                // gives ix = 2, u = 64, ud = 192, and x = -0.5 gives ix = -1, u = 128.
                uint u = (uint)(256 * (dx - ix));
                uint ud = 256 - u;

                int iy = (int)float.Floor(dy);
                uint v = (uint)(256 * (dy - iy));
                uint vd = 256 - v;

                // The four weights always sum to 256 * 256 = 65536.
                uint f00 = ud * vd;
                uint f10 = u * vd;
                uint f01 = ud * v;
                uint f11 = u * v;

                int x0 = ix;
                int x1 = ix + 1;
                int y0 = iy;
                int y1 = iy + 1;

                var pRow0 = (ColorBgra32*)(dataPtr + ((long)y0 * stride));
                var pRow1 = (ColorBgra32*)(dataPtr + ((long)y1 * stride));

                // A tap outside the region, or with zero weight, is not read and blends as
                // default; for x = -0.5, half the weight goes to column 0 and half to default. The
                // row pointers above are only formed, not read, for rows off the region.
                var c00 = (f00 > 0 && x0 >= 0 && y0 >= 0) ? pRow0[x0] : default;
                var c10 = (f10 > 0 && x1 < width && y0 >= 0) ? pRow0[x1] : default;
                var c01 = (f01 > 0 && x0 >= 0 && y1 < height) ? pRow1[x0] : default;
                var c11 = (f11 > 0 && x1 < width && y1 < height) ? pRow1[x1] : default;

                var element = ColorBgra32.BlendColors4W16IP(c00, f00, c10, f10, c01, f01, c11, f11);
                return element;
            }
            else
            {
                return default;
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

            // Clamping to the last column and row keeps every read inside, because the right or
            // lower tap has zero weight at the edge. With an empty region the bounds cross and
            // float.Clamp throws.
            float dx = float.Clamp(x, 0, width - 1);
            float dy = float.Clamp(y, 0, height - 1);

            return region.GetBilinearSample(dx, dy);
        }

        public static unsafe ColorBgra32 GetBilinearSampleWrapped(this RegionPtr<ColorBgra32> region, float x, float y)
        {
            if (!float.IsFinite(x) || !float.IsFinite(y))
            {
                return default;
            }

            int width = region.Width;
            int height = region.Height;

            float dx = x;
            float dy = y;

            int ix = (int)float.Floor(dx);
            uint u = (uint)(256 * (dx - ix));
            uint ud = 256 - u;

            int iy = (int)float.Floor(dy);
            uint v = (uint)(256 * (dy - iy));
            uint vd = 256 - v;

            uint f00 = ud * vd;
            uint f10 = u * vd;
            uint f01 = ud * v;
            uint f11 = u * v;

            int x0;
            if (ix < 0)
            {
                // C# % keeps the sign of the dividend, so negatives wrap this way. With width 10,
                // ix = -1 gives 9 and ix = -3 gives 9 + (-2) = 7.
                x0 = (width - 1) + (ix + 1) % width;
            }
            else
            {
                x0 = ix % width;
            }

            int x1;
            // The right neighbour of the last column is column 0, so the edge blends with the
            // opposite side.
            if (x0 == width - 1)
            {
                x1 = 0;
            }
            else
            {
                x1 = x0 + 1;
            }

            int y0;
            if (iy < 0)
            {
                y0 = (height - 1) + (iy + 1) % height;
            }
            else
            {
                y0 = iy % height;
            }

            int y1;
            if (y0 == height - 1)
            {
                y1 = 0;
            }
            else
            {
                y1 = y0 + 1;
            }

            var pRow0 = region.Rows[y0].Ptr;
            var pRow1 = region.Rows[y1].Ptr;

            var c00 = pRow0[x0];
            var c10 = pRow0[x1];
            var c01 = pRow1[x0];
            var c11 = pRow1[x1];

            var element = ColorBgra32.BlendColors4W16IP(c00, f00, c10, f10, c01, f01, c11, f11);
            return element;
        }
    }
}
#pragma warning restore IDE0060 // Remove unused parameter
