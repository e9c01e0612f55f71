/*
 * Wraps a raw IDXGIDevice4 pointer in a stack-only value that converts implicitly to and from that
 * pointer. It also widens to each listed device, object, IUnknown and void pointer type, so one
 * value can be passed to any of them without an explicit cast.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGIDevice4
{
    /// <summary>
    /// This is the only field, so the struct is exactly one pointer wide; the conversion from
    /// IDXGIDevice4* depends on that.
    /// </summary>
    private readonly IDXGIDevice4* p;

    /// <summary>
    /// Reads the parameter's own storage as the wrapper instead of calling a constructor. A null
    /// pointer gives a wrapper that holds null, and nothing checks it.
    /// </summary>
    public static implicit operator PIDXGIDevice4(IDXGIDevice4* p) => *(PIDXGIDevice4*)&p;

    public static implicit operator IDXGIDevice4*(PIDXGIDevice4 p) => p.p;

    public static implicit operator IDXGIDevice3*(PIDXGIDevice4 p) => (IDXGIDevice3*)p.p;

    public static implicit operator IDXGIDevice2*(PIDXGIDevice4 p) => (IDXGIDevice2*)p.p;

    public static implicit operator IDXGIDevice1*(PIDXGIDevice4 p) => (IDXGIDevice1*)p.p;

    public static implicit operator IDXGIDevice*(PIDXGIDevice4 p) => (IDXGIDevice*)p.p;

    public static implicit operator IDXGIObject*(PIDXGIDevice4 p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGIDevice4 p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGIDevice4 p) => p.p;
}
