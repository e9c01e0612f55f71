/*
 * Pool of solid-color device bitmaps. GetOrCreate returns a bitmap for a color and DXGI format,
 * WasAllocatedBy tests whether a bitmap came from this pool, and Clear empties the pool.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;

namespace PaintDotNet.Canvas;

internal interface ISolidColorDeviceBitmapPool
    : IObjectRef
{
    IDeviceBitmap GetOrCreate(ColorRgba128Float color, DxgiFormat dxgiFormat);

    bool WasAllocatedBy(IDeviceBitmap bitmap);

    void Clear();
}
