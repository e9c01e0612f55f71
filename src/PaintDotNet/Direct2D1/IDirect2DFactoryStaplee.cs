/*
 * Declares an internal object that can be stapled to a Direct2D factory, given either as a wrapper
 * or as a raw ID2D1Factory7 pointer, and later asked for that factory.
 */
using PaintDotNet.ComponentModel;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

internal unsafe interface IDirect2DFactoryStaplee
    : IFactoryProperty,
      IObjectRef,
      IInternalImpl
{
    void EnsureFactoryStapledTo(IDirect2DFactory factory);
    void EnsureFactoryStapledTo(ID2D1Factory7* pFactory);

    RefHandle<IDirect2DFactory> TryGetStapledFactory();
    void TryGetStapledFactory(ID2D1Factory7** ppFactory);
}
