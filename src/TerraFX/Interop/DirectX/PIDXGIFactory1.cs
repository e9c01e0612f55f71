/*
 * Wraps an IDXGIFactory1 pointer and converts implicitly back to it or down to the IDXGIFactory,
 * IDXGIObject, IUnknown and void pointer types. Each conversion is a plain cast that keeps the
 * address unchanged.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGIFactory1
{
    private readonly IDXGIFactory1* p;

    /// <summary>
    /// Works because the only field has the same type and size as the incoming pointer.
    /// </summary>
    public static implicit operator PIDXGIFactory1(IDXGIFactory1* p) => *(PIDXGIFactory1*)&p;

    public static implicit operator IDXGIFactory1*(PIDXGIFactory1 p) => p.p;

    public static implicit operator IDXGIFactory*(PIDXGIFactory1 p) => (IDXGIFactory*)p.p;

    public static implicit operator IDXGIObject*(PIDXGIFactory1 p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGIFactory1 p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGIFactory1 p) => p.p;
}
