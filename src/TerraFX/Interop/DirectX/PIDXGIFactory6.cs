/*
 * Wraps an IDXGIFactory6 pointer so one value can be passed wherever IDXGIFactory6, any earlier
 * factory type, IDXGIObject, IUnknown or void pointers are taken. The casts call no methods on the
 * object and add no reference. Ownership stays with whoever supplied the pointer.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGIFactory6
{
    /// <summary>
    /// This is the only stored state; being readonly keeps it from changing after the wrapper is
    /// made.
    /// </summary>
    private readonly IDXGIFactory6* p;

    /// <summary>
    /// Relies on the struct having exactly this one pointer field to reinterpret the parameter's
    /// address.
    /// </summary>
    public static implicit operator PIDXGIFactory6(IDXGIFactory6* p) => *(PIDXGIFactory6*)&p;

    public static implicit operator IDXGIFactory6*(PIDXGIFactory6 p) => p.p;

    public static implicit operator IDXGIFactory5*(PIDXGIFactory6 p) => (IDXGIFactory5*)p.p;

    public static implicit operator IDXGIFactory4*(PIDXGIFactory6 p) => (IDXGIFactory4*)p.p;

    public static implicit operator IDXGIFactory3*(PIDXGIFactory6 p) => (IDXGIFactory3*)p.p;

    public static implicit operator IDXGIFactory2*(PIDXGIFactory6 p) => (IDXGIFactory2*)p.p;

    public static implicit operator IDXGIFactory1*(PIDXGIFactory6 p) => (IDXGIFactory1*)p.p;

    public static implicit operator IDXGIFactory*(PIDXGIFactory6 p) => (IDXGIFactory*)p.p;

    public static implicit operator IDXGIObject*(PIDXGIFactory6 p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGIFactory6 p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGIFactory6 p) => p.p;
}
