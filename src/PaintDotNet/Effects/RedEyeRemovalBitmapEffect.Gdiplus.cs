/*
 * Applies GDI+'s red-eye correction in place to a buffer of BGRA pixels. The area rectangles are
 * first moved from image coordinates into the buffer's own coordinates and clipped to it.
 */
using PaintDotNet.Collections;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using TerraFX.Interop.Gdiplus;
using TerraFX.Interop.Windows;
using GdiplusApi = TerraFX.Interop.Gdiplus.Gdiplus;

namespace PaintDotNet.Effects
{
    internal sealed partial class RedEyeRemovalBitmapEffect
    {
        /// <summary>
        /// Runs GDI+'s red-eye correction over dst (which already holds a copy of src), once per
        /// step of strength, on the areas given in image coordinates. The effect renders the
        /// whole region as one item (no schedule), so dst covers the union of the areas: its
        /// top-left is the union's top-left.
        /// </summary>
        private static unsafe void RenderRedEyeCorrection(
            RegionPtr<ColorBgra32> dst,
            RegionPtr<ColorBgra32> src,
            PooledNativeList<RectInt32> areaBounds,
            int strength)
        {
            // With no areas or an empty buffer, dst is left as the copy of src that it already
            // holds.
            if (areaBounds.Count == 0 || dst.IsEmpty)
            {
                return;
            }

            // Example: areas (10, 10, 20×20) and (50, 40, 10×10) give the union (10, 10, 50×40),
            // whose top-left is dst's origin.
            RectInt32 unionBounds = areaBounds[0];
            for (int i = 1; i < areaBounds.Count; ++i)
            {
                unionBounds = RectInt32.Union(unionBounds, areaBounds[i]);
            }

            RectInt32 dstRect = new RectInt32(0, 0, dst.Width, dst.Height);
            RECT[] areas = new RECT[areaBounds.Count];
            for (int i = 0; i < areas.Length; ++i)
            {
                // Each area is shifted by the union's top-left and clipped to dst, so the second
                // area above becomes (40, 30, 10×10).
                RectInt32 area = RectInt32.Intersect(
                    RectInt32.Offset(areaBounds[i], -unionBounds.X, -unionBounds.Y),
                    dstRect);
                areas[i] = new RECT { left = area.Left, top = area.Top, right = area.Right, bottom = area.Bottom };
            }

            GpBitmap* gpBitmap = null;
            CGpEffect* gpEffect = null;
            try
            {
                // The GDI+ bitmap wraps dst's memory, so the corrections land directly in dst.
                // GDI+ stores 32bppARGB as B, G, R, A bytes, the same layout as ColorBgra32.
                ThrowIfFailed(GdiplusApi.GdipCreateBitmapFromScan0(
                    dst.Width,
                    dst.Height,
                    dst.Stride,
                    GdiplusApi.PixelFormat32bppARGB,
                    (byte*)dst.Ptr,
                    &gpBitmap));

                ThrowIfFailed(GdiplusApi.GdipCreateEffect(GdiplusApi.RedEyeCorrectionEffectGuid, &gpEffect));

                // The array stays pinned for the parameter call and for every pass.
                fixed (RECT* pAreas = areas)
                {
                    RedEyeCorrectionParams parameters = new RedEyeCorrectionParams
                    {
                        numberOfAreas = (uint)areas.Length,
                        areas = pAreas
                    };

                    ThrowIfFailed(GdiplusApi.GdipSetEffectParameters(gpEffect, &parameters, (uint)sizeof(RedEyeCorrectionParams)));

                    // Each pass runs the correction again on the result of the previous one;
                    // strength 0 leaves dst unchanged.
                    for (int pass = 0; pass < strength; ++pass)
                    {
                        // The null rectangle lets the effect work on the whole bitmap; the areas
                        // set above limit where it acts.
                        ThrowIfFailed(GdiplusApi.GdipBitmapApplyEffect(gpBitmap, gpEffect, null, BOOL.FALSE, null, null));
                    }
                }
            }
            finally
            {
                // Clean-up failures are only asserted, so they never replace an exception already
                // thrown from the try block.
                if (gpEffect != null)
                {
                    AssertIfFailed(GdiplusApi.GdipDeleteEffect(gpEffect));
                }

                if (gpBitmap != null)
                {
                    AssertIfFailed(GdiplusApi.GdipDisposeImage(gpBitmap));
                }
            }
        }
    }
}
