using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Stack-only wrapper around an IDXGISurface2 pointer with implicit conversions to IDXGISurface2,
/// IDXGISurface1, IDXGISurface, IDXGIDeviceSubObject, IDXGIObject, IUnknown and void. For example,
/// an IDXGISurface2* at address A converts to an IDXGISurface* at A. No interface query or
/// reference counting occurs.
/// </summary>
public readonly unsafe ref struct PIDXGISurface2
{
    /// <summary>
    /// This is the sole readonly field, which keeps the struct one pointer wide.
    /// </summary>
    private readonly IDXGISurface2* p;

    /// <summary>
    /// Treats the pointer's own storage as a wrapper; null input gives a null wrapper.
    /// </summary>
    public static implicit operator PIDXGISurface2(IDXGISurface2* p) => *(PIDXGISurface2*)&p;

    public static implicit operator IDXGISurface2*(PIDXGISurface2 p) => p.p;

    public static implicit operator IDXGISurface1*(PIDXGISurface2 p) => (IDXGISurface1*)p.p;

    public static implicit operator IDXGISurface*(PIDXGISurface2 p) => (IDXGISurface*)p.p;

    public static implicit operator IDXGIDeviceSubObject*(PIDXGISurface2 p) => (IDXGIDeviceSubObject*)p.p;

    public static implicit operator IDXGIObject*(PIDXGISurface2 p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGISurface2 p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGISurface2 p) => p.p;
}
