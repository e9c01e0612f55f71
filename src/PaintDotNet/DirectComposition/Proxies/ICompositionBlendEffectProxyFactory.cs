/*
 * Wraps an ICompositionBlendEffect in a proxy built by the factory from a cast reference; SetMode
 * is the one call forwarded to the wrapped reference.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;

namespace PaintDotNet.DirectComposition.Proxies;

internal sealed class ICompositionBlendEffectProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ICompositionBlendEffectProxy((ICompositionBlendEffect)objectRef, proxyOptions);
    }
}

internal sealed class ICompositionBlendEffectProxy
    : ObjectRefProxy<ICompositionBlendEffect>,
    ICompositionBlendEffect
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionBlendEffectProxy(ICompositionBlendEffect objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetMode(BlendMode mode)
    {
        // Checks the proxy itself before forwarding, so a call on a proxy that fails this check
        // stops here instead of reaching InnerRef.
        this.VerifyNotDisposed();
        InnerRef.SetMode(mode);
    }
}
