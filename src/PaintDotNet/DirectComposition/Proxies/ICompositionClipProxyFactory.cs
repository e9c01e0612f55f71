/*
 * Wraps an ICompositionClip in a proxy: the factory casts the incoming reference, and the
 * constructor passes it to the base before calling VerifyNotDisposed on it.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

internal sealed class ICompositionClipProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws if objectRef is not an ICompositionClip.
        return new ICompositionClipProxy((ICompositionClip)objectRef, proxyOptions);
    }
}

internal sealed class ICompositionClipProxy
    : ObjectRefProxy<ICompositionClip>,
    ICompositionClip
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionClipProxy(ICompositionClip objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }
}
