/*
 * Holds an IDXGIDeviceSubObject pointer in a ref struct, so it cannot be boxed or stored on the
 * heap. Its implicit operators hand back the same address typed as IDXGIObject, IUnknown or void.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGIDeviceSubObject
{
    private readonly IDXGIDeviceSubObject* p;

    /// <summary>
    /// Reinterprets the parameter's address as the single-field struct; nothing is validated or
    /// reference-counted.
    /// </summary>
    public static implicit operator PIDXGIDeviceSubObject(IDXGIDeviceSubObject* p) => *(PIDXGIDeviceSubObject*)&p;

    public static implicit operator IDXGIDeviceSubObject*(PIDXGIDeviceSubObject p) => p.p;

    public static implicit operator IDXGIObject*(PIDXGIDeviceSubObject p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGIDeviceSubObject p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGIDeviceSubObject p) => p.p;
}
