/*
 * Stack-bound wrapper for an IDXGIFactory2 pointer. It can be handed wherever IDXGIFactory1,
 * IDXGIFactory, IDXGIObject, IUnknown or void pointers are expected. The conversions only change
 * the static pointer type and never call into the object.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGIFactory2
{
    private readonly IDXGIFactory2* p;

    /// <summary>
    /// Copies the pointer bits straight into the wrapper; a default or null input stays null.
    /// </summary>
    public static implicit operator PIDXGIFactory2(IDXGIFactory2* p) => *(PIDXGIFactory2*)&p;

    public static implicit operator IDXGIFactory2*(PIDXGIFactory2 p) => p.p;

    public static implicit operator IDXGIFactory1*(PIDXGIFactory2 p) => (IDXGIFactory1*)p.p;

    public static implicit operator IDXGIFactory*(PIDXGIFactory2 p) => (IDXGIFactory*)p.p;

    public static implicit operator IDXGIObject*(PIDXGIFactory2 p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGIFactory2 p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGIFactory2 p) => p.p;
}
