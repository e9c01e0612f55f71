/*
 * Unmaps the held bitmap on Dispose, then clears it so that a repeated Dispose or a scope holding
 * null does nothing. The constructor itself maps nothing.
 */
using System;

namespace PaintDotNet.Direct2D1;

internal struct MappedDeviceBitmap1Scope
    : IDisposable
{
    private IDeviceBitmap1 bitmap;

    internal MappedDeviceBitmap1Scope(IDeviceBitmap1 bitmap)
    {
        this.bitmap = bitmap;
    }

    public void Dispose()
    {
        if (bitmap is not null)
        {
            bitmap.Unmap();
            bitmap = null;
        }
    }
}
