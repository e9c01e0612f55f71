/*
 * Wraps an ICompositionLinearTransferEffect in the ObjectRefProxy base under the same interface,
 * with a constructor as its sole member.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

///<inheritdoc cref="ICompositionLinearTransferEffect"/>
internal sealed class ICompositionLinearTransferEffectProxy
    : ObjectRefProxy<ICompositionLinearTransferEffect>,
    ICompositionLinearTransferEffect
{
    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionLinearTransferEffectProxy(
        ICompositionLinearTransferEffect objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped transfer effect after the base constructor has run.
        objectRef.VerifyNotDisposed();
    }
}
