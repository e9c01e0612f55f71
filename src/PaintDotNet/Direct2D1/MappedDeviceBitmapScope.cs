using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Takes charge of a device bitmap that is already mapped (DeviceBitmapExtensions.UseMap) and
/// unmaps it once on Dispose. A null bitmap makes Dispose do nothing.
/// </summary>
public struct MappedDeviceBitmapScope
    : IDisposable
{
    private IDeviceBitmap? bitmap;

    internal MappedDeviceBitmapScope(IDeviceBitmap bitmap)
    {
        this.bitmap = bitmap;
    }

    public void Dispose()
    {
        if (this.bitmap is not null)
        {
            this.bitmap.Unmap();
            this.bitmap = null;
        }
    }
}
