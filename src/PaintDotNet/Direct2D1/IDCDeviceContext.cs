/*
 * Wraps a Direct2D DC render target: BindDC attaches it to a GDI device context handle and
 * subrectangle, and that binding must happen before drawing.
 */
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.DirectWrite;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1DCRenderTarget>]
public interface IDCDeviceContext
    : IDeviceContext,
      IDeviceEffectFactory,
      IDeviceColorContextFactory,
      ILookupTable3DFactory
{
    void BindDC(nint hdc, PaintDotNet.Rendering.RectInt32 subRect);
}
