/*
 * Exposes the object's factory as a managed IDirect2DFactory or, with an HRESULT, as a native
 * ID2D1Factory7 pointer.
 */
using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Direct2D1;

// Members as forwarded by Direct2D1ObjectRefProxyFactories.cs.
public interface IBufferedImage
    : IInternalImpl, IObjectRef
{
    IDirect2DFactory Factory { get; }

    unsafe TerraFX.Interop.Windows.HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7);
}
