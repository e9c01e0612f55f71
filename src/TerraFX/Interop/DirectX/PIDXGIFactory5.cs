/*
 * Holds an IDXGIFactory5 pointer and widens implicitly to IDXGIFactory4 down through IDXGIFactory,
 * then IDXGIObject, IUnknown and void. Every conversion returns the stored address unchanged.
 * Because it is a ref struct, it can only live on the stack or in other ref structs.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGIFactory5
{
    private readonly IDXGIFactory5* p;

    /// <summary>
    /// Builds the wrapper from the pointer's own bits; a null pointer passes through without any
    /// check.
    /// </summary>
    public static implicit operator PIDXGIFactory5(IDXGIFactory5* p) => *(PIDXGIFactory5*)&p;

    public static implicit operator IDXGIFactory5*(PIDXGIFactory5 p) => p.p;

    public static implicit operator IDXGIFactory4*(PIDXGIFactory5 p) => (IDXGIFactory4*)p.p;

    public static implicit operator IDXGIFactory3*(PIDXGIFactory5 p) => (IDXGIFactory3*)p.p;

    public static implicit operator IDXGIFactory2*(PIDXGIFactory5 p) => (IDXGIFactory2*)p.p;

    public static implicit operator IDXGIFactory1*(PIDXGIFactory5 p) => (IDXGIFactory1*)p.p;

    public static implicit operator IDXGIFactory*(PIDXGIFactory5 p) => (IDXGIFactory*)p.p;

    public static implicit operator IDXGIObject*(PIDXGIFactory5 p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGIFactory5 p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGIFactory5 p) => p.p;
}
