/*
 * Typed overloads of CreateRef for the swap-chain and swap-chain-pool interfaces. Each one calls
 * the CreateRef overload that takes a Type, passing its own interface type, and casts the returned
 * object back to that interface.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Composition;

internal static partial class CompositionObjectRefExtensionsInternal
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ICompositionSwapChain CreateRef(
        this ICompositionSwapChain objectRef)
    {
        // The cast succeeds only if the Type-based overload returns an object that implements the
        // requested interface.
        return (ICompositionSwapChain)objectRef.CreateRef(typeof(ICompositionSwapChain));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ICompositionSwapChainPool CreateRef(this ICompositionSwapChainPool objectRef)
    {
        return (ICompositionSwapChainPool)objectRef.CreateRef(typeof(ICompositionSwapChainPool));
    }
}
