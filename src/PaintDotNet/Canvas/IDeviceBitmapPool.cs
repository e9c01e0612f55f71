/*
 * Declares a pool of device bitmaps bound to one device context. Allocate takes a source bitmap
 * and a size mode, Return hands a bitmap back, and WasAllocatedBy checks where a bitmap came from.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System;

namespace PaintDotNet.Canvas;

// Members as forwarded by ProxiesSegment.cs.
public interface IDeviceBitmapPool
    : IObjectRef
{
    IDeviceContext DeviceContext { get; }

    internal IDeviceBitmap Allocate(IBitmap source, DeviceBitmapAllocateMode sizeMode);

    void Clear();

    void Return(IDeviceBitmap bitmap);

    bool WasAllocatedBy(IDeviceBitmap bitmap);
}
