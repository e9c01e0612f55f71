/*
 * Holds an IDXGISwapChain pointer and converts implicitly to it, to IDXGIDeviceSubObject,
 * IDXGIObject and IUnknown, and to void. Each conversion keeps the same address and takes no
 * reference, so the caller remains the owner.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGISwapChain
{
    /// <summary>
    /// The incoming conversion relies on this being the struct's only field.
    /// </summary>
    private readonly IDXGISwapChain* p;

    /// <summary>
    /// Reinterprets the parameter's address as the wrapper, with no null check.
    /// </summary>
    public static implicit operator PIDXGISwapChain(IDXGISwapChain* p) => *(PIDXGISwapChain*)&p;

    public static implicit operator IDXGISwapChain*(PIDXGISwapChain p) => p.p;

    public static implicit operator IDXGIDeviceSubObject*(PIDXGISwapChain p) => (IDXGIDeviceSubObject*)p.p;

    public static implicit operator IDXGIObject*(PIDXGISwapChain p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGISwapChain p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGISwapChain p) => p.p;
}
