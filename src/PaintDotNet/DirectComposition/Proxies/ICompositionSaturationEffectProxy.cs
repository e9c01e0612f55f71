using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectComposition.Proxies;

#if ALLOW_DRAW_AND_COPY_DEVICE_CONTEXT
internal sealed class ICompositionSaturationEffectProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ICompositionSaturationEffectProxy((ICompositionSaturationEffect) objectRef, proxyOptions);
    }
}

internal sealed class ICompositionSaturationEffectProxy
    : ObjectRefProxy<ICompositionSaturationEffect>
    , ICompositionSaturationEffect
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public ICompositionSaturationEffectProxy(
        ICompositionSaturationEffect objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }
}
#endif
