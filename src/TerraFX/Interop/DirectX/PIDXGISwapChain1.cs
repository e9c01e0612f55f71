using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDXGISwapChain1 pointer in a ref struct that can be passed as IDXGISwapChain,
/// IDXGIDeviceSubObject, IDXGIObject, IUnknown or void pointers. The operators only change the
/// static type of the stored address, and they call nothing on the object.
/// </summary>
public readonly unsafe ref struct PIDXGISwapChain1
{
    /// <summary>
    /// Readonly sole field; it cannot change once the wrapper is created.
    /// </summary>
    private readonly IDXGISwapChain1* p;

    /// <summary>
    /// Copies the pointer bits into the one-field struct; a null pointer stays null.
    /// </summary>
    public static implicit operator PIDXGISwapChain1(IDXGISwapChain1* p) => *(PIDXGISwapChain1*)&p;

    public static implicit operator IDXGISwapChain1*(PIDXGISwapChain1 p) => p.p;

    public static implicit operator IDXGISwapChain*(PIDXGISwapChain1 p) => (IDXGISwapChain*)p.p;

    public static implicit operator IDXGIDeviceSubObject*(PIDXGISwapChain1 p) => (IDXGIDeviceSubObject*)p.p;

    public static implicit operator IDXGIObject*(PIDXGISwapChain1 p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGISwapChain1 p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGISwapChain1 p) => p.p;
}
