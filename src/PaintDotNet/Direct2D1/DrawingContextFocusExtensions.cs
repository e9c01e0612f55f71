using System;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using AlphaMode = PaintDotNet.Direct2D.AlphaMode;
using AntialiasMode = PaintDotNet.Direct2D.AntialiasMode;

#nullable enable

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// The focus cue of the owner-drawn controls (push button, check box, radio button, list box):
    /// a 1-pixel dotted border, stroked aliased with a wrapped 2x2 checker of black and transparent.
    /// </summary>
    internal static class DrawingContextFocusExtensions
    {
        public static void DrawFocusRectangle(this IDrawingContext dc, RectFloat rect)
        {
            // The parity of floor(X) + floor(Y) picks which diagonal of the checker is black, so the
            // dots keep the same phase wherever the rectangle starts.
            bool isEvenOffset = ((((int)Math.Floor(rect.X)) + ((int)Math.Floor(rect.Y))) & 1) == 1;

            AntialiasMode oldAntialiasMode = dc.AntialiasMode;
            dc.AntialiasMode = AntialiasMode.Aliased;
            try
            {
                using IBitmapBrush brush = CreateFocusRectangleBrush(dc, isEvenOffset);
                dc.DrawRectangle(rect, brush, 1f);
            }
            finally
            {
                dc.AntialiasMode = oldAntialiasMode;
            }
        }

        private static unsafe IBitmapBrush CreateFocusRectangleBrush(IDeviceContext dc, bool isEvenOffset)
        {
            ColorBgra32 color0 = ColorBgra32.FromBgra(0, 0, 0, 255);
            ColorBgra32 color1 = default;
            if (isEvenOffset)
            {
                (color0, color1) = (color1, color0);
            }

            // Matching diagonals make the wrapped 2x2 tile a checker.
            ColorBgra32* pixels = stackalloc ColorBgra32[4] { color0, color1, color1, color0 };

            // The brush holds its own reference to the bitmap.
            using IDeviceBitmap bitmap = dc.CreateBitmap(
                new SizeInt32(2, 2),
                pixels,
                2 * sizeof(ColorBgra32),
                new BitmapProperties(DxgiFormat.B8G8R8A8_UNorm, AlphaMode.Premultiplied));

            return dc.CreateBitmapBrush(
                bitmap,
                new BitmapBrushProperties(ExtendMode.Wrap, ExtendMode.Wrap, InterpolationMode.NearestNeighbor));
        }
    }
}
