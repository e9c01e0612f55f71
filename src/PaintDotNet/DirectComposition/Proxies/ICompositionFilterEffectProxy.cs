/*
 * Wraps an ICompositionFilterEffect in the ObjectRefProxy base under the same interface, and
 * declares nothing but a constructor.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

///<inheritdoc cref="ICompositionFilterEffect"/>
internal sealed class ICompositionFilterEffectProxy
    : ObjectRefProxy<ICompositionFilterEffect>,
    ICompositionFilterEffect
{
    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionFilterEffectProxy(
        ICompositionFilterEffect objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped filter effect after the base constructor has run.
        objectRef.VerifyNotDisposed();
    }
}
