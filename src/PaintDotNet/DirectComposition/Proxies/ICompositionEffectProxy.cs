/*
 * Wraps an ICompositionEffect in the ObjectRefProxy base and implements the same interface through
 * a single constructor.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

///<inheritdoc cref="ICompositionEffect"/>
internal sealed class ICompositionEffectProxy
    : ObjectRefProxy<ICompositionEffect>,
    ICompositionEffect
{
    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionEffectProxy(
        ICompositionEffect objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped effect once the base constructor is done.
        objectRef.VerifyNotDisposed();
    }
}
