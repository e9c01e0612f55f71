using PaintDotNet.ComponentModel;
using System;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1;

// Members as forwarded by Direct2D1ObjectRefProxyFactories.cs.
public interface IBitmapImage
    : IInternalImpl, IObjectRef
{
    IDirect2DFactory Factory { get; }

    unsafe TerraFX.Interop.Windows.HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7);

    AlphaMode AlphaMode { get; }

    IDeviceColorContext ColorContext { get; }
}
