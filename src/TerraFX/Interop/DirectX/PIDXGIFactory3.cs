/*
 * Holds an IDXGIFactory3 pointer and offers implicit conversions to it and to the earlier factory,
 * object, IUnknown and void pointer types. For example, an IDXGIFactory3* at address A comes back
 * as an IDXGIFactory* at the same A.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGIFactory3
{
    /// <summary>
    /// Readonly and the only field, so the wrapper's value is fixed once it is created.
    /// </summary>
    private readonly IDXGIFactory3* p;

    /// <summary>
    /// Reinterprets the parameter's storage as the wrapper, which needs the struct to be exactly
    /// this pointer.
    /// </summary>
    public static implicit operator PIDXGIFactory3(IDXGIFactory3* p) => *(PIDXGIFactory3*)&p;

    public static implicit operator IDXGIFactory3*(PIDXGIFactory3 p) => p.p;

    public static implicit operator IDXGIFactory2*(PIDXGIFactory3 p) => (IDXGIFactory2*)p.p;

    public static implicit operator IDXGIFactory1*(PIDXGIFactory3 p) => (IDXGIFactory1*)p.p;

    public static implicit operator IDXGIFactory*(PIDXGIFactory3 p) => (IDXGIFactory*)p.p;

    public static implicit operator IDXGIObject*(PIDXGIFactory3 p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGIFactory3 p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGIFactory3 p) => p.p;
}
