/*
 * Draws a one-pixel dotted focus rectangle by tiling a 2x2 checkerboard bitmap as a wrapping
 * brush, choosing the checker phase from the rectangle's position.
 */
using System;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    internal static class RenderTargetExtensionsFramework
    {
        /// <summary>
        /// Created once on first use and then reused, with all four pixels rewritten each time a
        /// brush is made.
        /// </summary>
        private static Surface? focusSurface;

        public static void DrawFocusRectangle(this IRenderTarget renderTarget, RectFloat rect)
        {
            // The parity of the floored X+Y picks the phase, e.g. X=3.2 and Y=4 gives 3+4=7, which
            // is odd, so isEvenOffset is true.
            bool isEvenOffset = (((int)Math.Floor(rect.X) + (int)Math.Floor(rect.Y)) & 1) == 1;

            using (renderTarget.UseAntialiasMode(AntialiasMode.Aliased))
            using (var brush = renderTarget.CreateFocusRectangleBrush(isEvenOffset))
            {
                renderTarget.DrawRectangle(rect, brush, 1, null);
            }
        }

        private static IBrush CreateFocusRectangleBrush(this IRenderTarget renderTarget, bool isEvenOffset)
        {
            var blackColor = ColorBgra.Black;
            var transparentColor = ColorBgra.TransparentBlack;
            if (isEvenOffset)
            {
                // Swapping moves black off the main diagonal and onto the other one.
                ObjectUtil.Swap(ref blackColor, ref transparentColor);
            }

            if (focusSurface is null)
            {
                focusSurface = new(2, 2);
            }

            focusSurface[0, 0] = blackColor;
            focusSurface[0, 1] = transparentColor;
            focusSurface[1, 0] = transparentColor;
            focusSurface[1, 1] = blackColor;

            using var focusBitmap = renderTarget.CreateBitmap(focusSurface, true);
            return renderTarget.CreateBitmapBrush(focusBitmap, ExtendMode.Wrap, ExtendMode.Wrap);
        }
    }
}
