/*
 * Stack-only wrapper for an IDXGIResource1 pointer that widens implicitly to IDXGIResource,
 * IDXGIDeviceSubObject, IDXGIObject, IUnknown and void. For example, an IDXGIResource1* at address
 * A becomes an IDXGIDeviceSubObject* at that same A. No reference is added or released.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGIResource1
{
    /// <summary>
    /// Readonly sole field, so the wrapper's value is fixed once it is created.
    /// </summary>
    private readonly IDXGIResource1* p;

    /// <summary>
    /// Treats the pointer's storage as the one-field struct, with no null check.
    /// </summary>
    public static implicit operator PIDXGIResource1(IDXGIResource1* p) => *(PIDXGIResource1*)&p;

    public static implicit operator IDXGIResource1*(PIDXGIResource1 p) => p.p;

    public static implicit operator IDXGIResource*(PIDXGIResource1 p) => (IDXGIResource*)p.p;

    public static implicit operator IDXGIDeviceSubObject*(PIDXGIResource1 p) => (IDXGIDeviceSubObject*)p.p;

    public static implicit operator IDXGIObject*(PIDXGIResource1 p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGIResource1 p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGIResource1 p) => p.p;
}
