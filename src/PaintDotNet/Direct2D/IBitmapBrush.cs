/*
 * Brush that paints with a settable IDeviceBitmap. Separate X and Y extend modes set what happens
 * beyond the bitmap's edges, and an interpolation mode is also settable.
 */
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    [NativeInterfaceID("2cd906aa-12e2-11dc-9fed-001143a055f9")]
    public interface IBitmapBrush
        : IBrush
    {
        IDeviceBitmap Bitmap { get; set; }

        ExtendMode ExtendModeX { get; set; }

        ExtendMode ExtendModeY { get; set; }

        BitmapInterpolationMode InterpolationMode { get; set; }
    }
}
