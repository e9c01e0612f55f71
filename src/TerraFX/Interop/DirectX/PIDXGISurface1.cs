using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDXGISurface1 pointer so one value can be supplied wherever IDXGISurface1,
/// IDXGISurface, IDXGIDeviceSubObject, IDXGIObject, IUnknown or void pointers are taken. The casts
/// call no methods and add no reference, so ownership stays with the caller.
/// </summary>
public readonly unsafe ref struct PIDXGISurface1
{
    private readonly IDXGISurface1* p;

    /// <summary>
    /// Reinterprets the parameter's storage as the single-field wrapper, with no validation.
    /// </summary>
    public static implicit operator PIDXGISurface1(IDXGISurface1* p) => *(PIDXGISurface1*)&p;

    /// <summary>
    /// Hands back the stored pointer unchanged.
    /// </summary>
    public static implicit operator IDXGISurface1*(PIDXGISurface1 p) => p.p;

    public static implicit operator IDXGISurface*(PIDXGISurface1 p) => (IDXGISurface*)p.p;

    public static implicit operator IDXGIDeviceSubObject*(PIDXGISurface1 p) => (IDXGIDeviceSubObject*)p.p;

    public static implicit operator IDXGIObject*(PIDXGISurface1 p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGISurface1 p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGISurface1 p) => p.p;
}
