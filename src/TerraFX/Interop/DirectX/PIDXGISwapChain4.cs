/*
 * Holds one IDXGISwapChain4 pointer as a stack-only value convertible implicitly from that pointer
 * and to IDXGISwapChain3, each further base interface or void*; every outgoing conversion hands
 * back the stored address unchanged, so a default wrapper yields null.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGISwapChain4
{
    private readonly IDXGISwapChain4* p;

    /// <summary>
    /// Copies the pointer bits by reinterpreting a's address, relying on p being the only field.
    /// </summary>
    public static implicit operator PIDXGISwapChain4(IDXGISwapChain4* a) => *(PIDXGISwapChain4*)&a;

    public static implicit operator IDXGISwapChain4*(PIDXGISwapChain4 a) => a.p;

    public static implicit operator IDXGISwapChain3*(PIDXGISwapChain4 a) => (IDXGISwapChain3*)a.p;

    public static implicit operator IDXGISwapChain2*(PIDXGISwapChain4 a) => (IDXGISwapChain2*)a.p;

    public static implicit operator IDXGISwapChain1*(PIDXGISwapChain4 a) => (IDXGISwapChain1*)a.p;

    public static implicit operator IDXGISwapChain*(PIDXGISwapChain4 a) => (IDXGISwapChain*)a.p;

    public static implicit operator IDXGIDeviceSubObject*(PIDXGISwapChain4 a) => (IDXGIDeviceSubObject*)a.p;

    public static implicit operator IDXGIObject*(PIDXGISwapChain4 a) => (IDXGIObject*)a.p;

    public static implicit operator IUnknown*(PIDXGISwapChain4 a) => (IUnknown*)a.p;

    public static implicit operator void*(PIDXGISwapChain4 a) => a.p;
}
