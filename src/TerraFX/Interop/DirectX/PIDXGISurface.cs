/*
 * Holds an IDXGISurface pointer and converts implicitly to it and to IDXGIDeviceSubObject,
 * IDXGIObject, IUnknown and void pointers. Every conversion keeps the address unchanged, and as a
 * ref struct the wrapper cannot be boxed.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGISurface
{
    /// <summary>
    /// Being the only field is what lets the incoming operator reinterpret a pointer's storage.
    /// </summary>
    private readonly IDXGISurface* p;

    /// <summary>
    /// Copies the pointer bits into the wrapper; a null pointer stays null.
    /// </summary>
    public static implicit operator PIDXGISurface(IDXGISurface* p) => *(PIDXGISurface*)&p;

    public static implicit operator IDXGISurface*(PIDXGISurface p) => p.p;

    public static implicit operator IDXGIDeviceSubObject*(PIDXGISurface p) => (IDXGIDeviceSubObject*)p.p;

    public static implicit operator IDXGIObject*(PIDXGISurface p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGISurface p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGISurface p) => p.p;
}
