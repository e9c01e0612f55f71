/*
 * Describes a device bitmap: its size in pixels and in DIPs, its DPI, format and color context. It
 * supports copies into it from another bitmap, a device context or raw memory, and CPU access
 * through Map and a later Unmap.
 */
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D1;

// Members as forwarded by IDeviceBitmapProxy.cs.
public interface IDeviceBitmap
    : IFactoryProperty, IInternalImpl, IDeviceImage
{
    IDeviceColorContext ColorContext { get; }

    Vector2Float Dpi { get; }

    BitmapOptions Options { get; }

    DevicePixelFormat PixelFormat { get; }

    SizeInt32 PixelSize { get; }

    SizeFloat Size { get; }

    void CopyFromBitmap(Point2Int32? destPoint, IDeviceBitmap bitmap, in RectInt32? srcRect = default);

    void CopyFromDeviceContext(Point2Int32? destPoint, IDeviceContext deviceContext, in RectInt32? srcRect = default);

    /// <summary>
    /// stride is the byte distance from one row of pSrcData to the next.
    /// </summary>
    unsafe void CopyFromMemory(in RectInt32? dstRect, void* pSrcData, int stride);

    PaintDotNet.Dxgi.IDxgiSurface GetSurface();

    MappedRect Map(MapOptions options);

    void Unmap();
}
