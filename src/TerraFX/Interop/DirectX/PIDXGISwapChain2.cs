/*
 * Stack-only wrapper for an IDXGISwapChain2 pointer that widens implicitly through IDXGISwapChain1
 * and IDXGISwapChain to IDXGIDeviceSubObject, IDXGIObject, IUnknown and void. For example, an
 * IDXGISwapChain2* at address A converts to an IDXGISwapChain* at A. No reference is added,
 * released or queried.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGISwapChain2
{
    /// <summary>
    /// Being the only field is what the incoming conversion depends on.
    /// </summary>
    private readonly IDXGISwapChain2* p;

    /// <summary>
    /// Reinterprets the parameter's storage as the wrapper without checking it for null.
    /// </summary>
    public static implicit operator PIDXGISwapChain2(IDXGISwapChain2* p) => *(PIDXGISwapChain2*)&p;

    public static implicit operator IDXGISwapChain2*(PIDXGISwapChain2 p) => p.p;

    public static implicit operator IDXGISwapChain1*(PIDXGISwapChain2 p) => (IDXGISwapChain1*)p.p;

    public static implicit operator IDXGISwapChain*(PIDXGISwapChain2 p) => (IDXGISwapChain*)p.p;

    public static implicit operator IDXGIDeviceSubObject*(PIDXGISwapChain2 p) => (IDXGIDeviceSubObject*)p.p;

    public static implicit operator IDXGIObject*(PIDXGISwapChain2 p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGISwapChain2 p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGISwapChain2 p) => p.p;
}
