/*
 * Wraps an ICompositionGaussianBlurEffect in the ObjectRefProxy base and implements the same
 * interface, and the constructor is the only member it declares.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

///<inheritdoc cref="ICompositionGaussianBlurEffect"/>
internal sealed class ICompositionGaussianBlurEffectProxy
    : ObjectRefProxy<ICompositionGaussianBlurEffect>,
    ICompositionGaussianBlurEffect
{
    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionGaussianBlurEffectProxy(
        ICompositionGaussianBlurEffect objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped blur effect after the base constructor has run.
        objectRef.VerifyNotDisposed();
    }
}
