/*
 * Wraps an ICompositionEffectGroup in the ObjectRefProxy base under the same interface, with a
 * constructor as its only member.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

///<inheritdoc cref="ICompositionEffectGroup"/>
internal sealed class ICompositionEffectGroupProxy
    : ObjectRefProxy<ICompositionEffectGroup>,
    ICompositionEffectGroup
{
    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionEffectGroupProxy(
        ICompositionEffectGroup objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped effect group after the base constructor has run.
        objectRef.VerifyNotDisposed();
    }
}
