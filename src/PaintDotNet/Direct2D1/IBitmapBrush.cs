/*
 * Wraps a Direct2D bitmap brush: per-axis extend modes govern how the bitmap tiles past its edges,
 * interpolation governs sampling, and the bitmap itself can be read or swapped.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1BitmapBrush1>]
public interface IBitmapBrush
    : IDeviceBrush
{
    ExtendMode ExtendModeX { get; set; }
    ExtendMode ExtendModeY { get; set; }
    InterpolationMode InterpolationMode { get; set; }
    
    IDeviceBitmap GetBitmap();
    void SetBitmap(IDeviceBitmap bitmap);
}
