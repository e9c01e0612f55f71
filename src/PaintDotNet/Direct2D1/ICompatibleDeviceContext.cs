/*
 * Wraps a Direct2D bitmap render target as a device context that also creates effects, color
 * contexts and 3D lookup tables, drawing into the Bitmap it exposes.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1BitmapRenderTarget>]
public interface ICompatibleDeviceContext
    : IDeviceContext,
      IDeviceEffectFactory,
      IDeviceColorContextFactory,
      ILookupTable3DFactory
{
    IDeviceBitmap Bitmap { get; }
}
