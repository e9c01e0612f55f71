/*
 * Wraps an ICompositionCompositeEffect in the generic ObjectRefProxy base while exposing the same
 * interface, and declares only a constructor.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

///<inheritdoc cref="ICompositionCompositeEffect"/>
internal sealed class ICompositionCompositeEffectProxy
    : ObjectRefProxy<ICompositionCompositeEffect>,
        ICompositionCompositeEffect
{
    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionCompositeEffectProxy(
        ICompositionCompositeEffect objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The base constructor has already run by the time this disposal check on the wrapped
        // effect happens.
        objectRef.VerifyNotDisposed();
    }
}
