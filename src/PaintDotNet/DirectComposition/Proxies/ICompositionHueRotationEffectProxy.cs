/*
 * Wraps an ICompositionHueRotationEffect in the ObjectRefProxy base and implements the same
 * interface, declaring only its constructor.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

///<inheritdoc cref="ICompositionHueRotationEffect"/>
internal sealed class ICompositionHueRotationEffectProxy
    : ObjectRefProxy<ICompositionHueRotationEffect>,
    ICompositionHueRotationEffect
{
    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionHueRotationEffectProxy(
        ICompositionHueRotationEffect objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The wrapped hue rotation effect is checked only after the base constructor has run.
        objectRef.VerifyNotDisposed();
    }
}
