using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Dxgi;

internal static class DxgiObjectRefExtensionsInternal
{
    /// <summary>
    /// Creates a new reference and casts it back to the interface type, so callers get a typed
    /// reference.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IWelsatroDxgiSwapChain CreateRef(
        this IWelsatroDxgiSwapChain objectRef) =>
        (IWelsatroDxgiSwapChain)objectRef.CreateRef(typeof(IWelsatroDxgiSwapChain));
}
