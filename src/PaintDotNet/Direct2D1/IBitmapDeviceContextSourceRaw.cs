/*
 * Declares getting a device context over a caller-supplied pixel buffer, given its pixel size,
 * stride and byte length. It also declares invalidating that device context.
 */
#pragma warning disable CA1822

using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D1
{
    internal interface IBitmapDeviceContextSourceRaw
    {
        unsafe IDeviceContext TryGetDeviceContextRef(IDirect2DFactory factory, in PixelFormat pixelFormat, void* buffer, SizeInt32 pixelSize, int bufferStride, nuint bufferSize);

        void InvalidateDeviceContext();
    }
}
