/*
 * Describes a device color context: its color space in Direct2D and DXGI terms, its type, a
 * simplified profile, and the raw profile bytes, plus an internal hash of those bytes.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.Direct2D1;

// Members as forwarded by IDeviceColorContextProxy.cs.
public interface IDeviceColorContext
    : IFactoryProperty, IInternalImpl, IObjectRef
{
    DeviceColorSpace ColorSpace { get; }

    PaintDotNet.Dxgi.DxgiColorSpace DxgiColorSpace { get; }

    internal ColorProfileBigHash? ProfileBytesBigHash { get; }

    SimpleColorProfile SimpleColorProfile { get; }

    DeviceColorContextType Type { get; }

    ReadOnlyMemory<byte> GetProfileBytes();
}
