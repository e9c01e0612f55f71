/*
 * Wraps an IDXGIFactory4 pointer in a ref struct that cannot escape to the heap. Implicit
 * operators expose the same address as IDXGIFactory4 and each earlier factory type, and as
 * IDXGIObject, IUnknown and void pointers. No reference counting takes place on any path.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGIFactory4
{
    /// <summary>
    /// Being the sole field is what lets the incoming conversion treat a pointer's storage as a
    /// whole wrapper.
    /// </summary>
    private readonly IDXGIFactory4* p;

    public static implicit operator PIDXGIFactory4(IDXGIFactory4* p) => *(PIDXGIFactory4*)&p;

    public static implicit operator IDXGIFactory4*(PIDXGIFactory4 p) => p.p;

    public static implicit operator IDXGIFactory3*(PIDXGIFactory4 p) => (IDXGIFactory3*)p.p;

    public static implicit operator IDXGIFactory2*(PIDXGIFactory4 p) => (IDXGIFactory2*)p.p;

    public static implicit operator IDXGIFactory1*(PIDXGIFactory4 p) => (IDXGIFactory1*)p.p;

    public static implicit operator IDXGIFactory*(PIDXGIFactory4 p) => (IDXGIFactory*)p.p;

    public static implicit operator IDXGIObject*(PIDXGIFactory4 p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGIFactory4 p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGIFactory4 p) => p.p;
}
