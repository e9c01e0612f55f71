using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectComposition.Proxies;

#if ALLOW_DRAW_AND_COPY_DEVICE_CONTEXT
internal sealed class ICompositionShadowEffectProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ICompositionShadowEffectProxy((ICompositionShadowEffect) objectRef, proxyOptions);
    }
}

internal sealed class ICompositionShadowEffectProxy
    : ObjectRefProxy<ICompositionShadowEffect>
    , ICompositionShadowEffect
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public ICompositionShadowEffectProxy(
        ICompositionShadowEffect objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }
}
#endif
