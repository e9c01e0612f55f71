/*
 * Wraps an IDXGIObject pointer and converts implicitly to it, to IUnknown* and to void* by plain
 * casts that keep the address.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGIObject
{
    private readonly IDXGIObject* p;

    /// <summary>
    /// Treats the pointer's storage as the single-field wrapper without validating it.
    /// </summary>
    public static implicit operator PIDXGIObject(IDXGIObject* p) => *(PIDXGIObject*)&p;

    public static implicit operator IDXGIObject*(PIDXGIObject p) => p.p;

    public static implicit operator IUnknown*(PIDXGIObject p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGIObject p) => p.p;
}
