/*
 * Creates device color contexts from any of five sources: a built-in device color space, raw ICC
 * profile bytes, an existing color context, a DXGI color space, or a simple color profile.
 */
using PaintDotNet.Dxgi;
using PaintDotNet.Direct2D1;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

public interface IDeviceColorContextFactory
    : IObjectRef, IInternalImpl
{
    IDeviceColorContext CreateColorContext(DeviceColorSpace space);
    IDeviceColorContext CreateColorContext(ReadOnlySpan<byte> customProfile);
    IDeviceColorContext CreateColorContext(IColorContext colorContext);
    IDeviceColorContext CreateColorContext(DxgiColorSpace colorSpace);
    IDeviceColorContext CreateColorContext(SimpleColorProfile simpleProfile);
}
