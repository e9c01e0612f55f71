/*
 * Typed helpers over IDxgiSwapChain. GetFactory fetches the parent as IDxgiFactory7, and GetBuffer
 * requests a buffer by index and type, then converts the result to T.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi;

internal static class DxgiSwapChainExtensions
{
    public static IDxgiFactory7 GetFactory(this IDxgiSwapChain dxgiSwapChain)
    {
        return dxgiSwapChain.GetParent<IDxgiFactory7>();
    }

    public static T GetBuffer<T>(this IDxgiSwapChain dxgiSwapChain, int buffer)
        where T : class, IObjectRef
    {
        return dxgiSwapChain.GetBuffer(buffer, typeof(T)).CastOrTransferRef<T>();
    }
}
