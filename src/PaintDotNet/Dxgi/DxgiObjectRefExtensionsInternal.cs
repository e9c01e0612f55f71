/*
 * Adds a typed CreateRef for IPdnDxgiSwapChain that calls the general CreateRef with that
 * interface type and casts the result.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Dxgi;

internal static class DxgiObjectRefExtensionsInternal
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IPdnDxgiSwapChain CreateRef(
        this IPdnDxgiSwapChain objectRef) =>
        (IPdnDxgiSwapChain)objectRef.CreateRef(typeof(IPdnDxgiSwapChain));
}
