/*
 * Holds an IDXGIFactory7 pointer in a stack-only value with implicit conversions to IDXGIFactory7
 * and every earlier factory type, plus IDXGIObject, IUnknown and void pointers. For example,
 * passing the wrapper to a parameter of type IDXGIFactory2* supplies the same address, now typed
 * as IDXGIFactory2*. No reference counting or interface query is done.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGIFactory7
{
    /// <summary>
    /// The incoming conversion depends on this being the only field.
    /// </summary>
    private readonly IDXGIFactory7* p;

    /// <summary>
    /// Reinterprets the parameter's storage as the wrapper; null input yields a null wrapper.
    /// </summary>
    public static implicit operator PIDXGIFactory7(IDXGIFactory7* p) => *(PIDXGIFactory7*)&p;

    public static implicit operator IDXGIFactory7*(PIDXGIFactory7 p) => p.p;

    public static implicit operator IDXGIFactory6*(PIDXGIFactory7 p) => (IDXGIFactory6*)p.p;

    public static implicit operator IDXGIFactory5*(PIDXGIFactory7 p) => (IDXGIFactory5*)p.p;

    public static implicit operator IDXGIFactory4*(PIDXGIFactory7 p) => (IDXGIFactory4*)p.p;

    public static implicit operator IDXGIFactory3*(PIDXGIFactory7 p) => (IDXGIFactory3*)p.p;

    public static implicit operator IDXGIFactory2*(PIDXGIFactory7 p) => (IDXGIFactory2*)p.p;

    public static implicit operator IDXGIFactory1*(PIDXGIFactory7 p) => (IDXGIFactory1*)p.p;

    public static implicit operator IDXGIFactory*(PIDXGIFactory7 p) => (IDXGIFactory*)p.p;

    public static implicit operator IDXGIObject*(PIDXGIFactory7 p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGIFactory7 p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGIFactory7 p) => p.p;
}
