/*
 * Wraps one IDXGISwapChain3 pointer in a stack-only value that converts implicitly from it and to
 * each listed base interface or void*, always returning the same address with no reference
 * counting or interface query.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGISwapChain3
{
    private readonly IDXGISwapChain3* p;

    /// <summary>
    /// Reads the argument's storage as the struct; valid only because p is its sole field, giving
    /// identical size and layout.
    /// </summary>
    public static implicit operator PIDXGISwapChain3(IDXGISwapChain3* a) => *(PIDXGISwapChain3*)&a;

    public static implicit operator IDXGISwapChain3*(PIDXGISwapChain3 a) => a.p;

    public static implicit operator IDXGISwapChain2*(PIDXGISwapChain3 a) => (IDXGISwapChain2*)a.p;

    public static implicit operator IDXGISwapChain1*(PIDXGISwapChain3 a) => (IDXGISwapChain1*)a.p;

    public static implicit operator IDXGISwapChain*(PIDXGISwapChain3 a) => (IDXGISwapChain*)a.p;

    public static implicit operator IDXGIDeviceSubObject*(PIDXGISwapChain3 a) => (IDXGIDeviceSubObject*)a.p;

    public static implicit operator IDXGIObject*(PIDXGISwapChain3 a) => (IDXGIObject*)a.p;

    public static implicit operator IUnknown*(PIDXGISwapChain3 a) => (IUnknown*)a.p;

    public static implicit operator void*(PIDXGISwapChain3 a) => a.p;
}
