/*
 * Wraps an IDXGIResource pointer so it can be passed as IDXGIDeviceSubObject, IDXGIObject,
 * IUnknown or void pointers. The operators are plain casts over the same address, so nothing on
 * the object is called or reference-counted.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGIResource
{
    /// <summary>
    /// The incoming conversion depends on this being the struct's only field.
    /// </summary>
    private readonly IDXGIResource* p;

    /// <summary>
    /// Reinterprets the parameter's address as the wrapper; null input yields null.
    /// </summary>
    public static implicit operator PIDXGIResource(IDXGIResource* p) => *(PIDXGIResource*)&p;

    public static implicit operator IDXGIResource*(PIDXGIResource p) => p.p;

    public static implicit operator IDXGIDeviceSubObject*(PIDXGIResource p) => (IDXGIDeviceSubObject*)p.p;

    public static implicit operator IDXGIObject*(PIDXGIResource p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGIResource p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGIResource p) => p.p;
}
