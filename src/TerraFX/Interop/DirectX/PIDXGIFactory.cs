/*
 * Stack-only wrapper around an IDXGIFactory pointer whose implicit operators let it stand in for
 * IDXGIObject, IUnknown or untyped pointers. No reference is added or released, so the caller
 * keeps ownership.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGIFactory
{
    private readonly IDXGIFactory* p;

    public static implicit operator PIDXGIFactory(IDXGIFactory* p) => *(PIDXGIFactory*)&p;

    public static implicit operator IDXGIFactory*(PIDXGIFactory p) => p.p;

    public static implicit operator IDXGIObject*(PIDXGIFactory p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGIFactory p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGIFactory p) => p.p;
}
