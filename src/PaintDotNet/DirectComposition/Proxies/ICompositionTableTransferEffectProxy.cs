using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectComposition.Proxies;

#if ALLOW_DRAW_AND_COPY_DEVICE_CONTEXT
internal sealed class ICompositionTableTransferEffectProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ICompositionTableTransferEffectProxy((ICompositionTableTransferEffect) objectRef, proxyOptions);
    }
}

internal sealed class ICompositionTableTransferEffectProxy
    : ObjectRefProxy<ICompositionTableTransferEffect>
    , ICompositionTableTransferEffect
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public ICompositionTableTransferEffectProxy(
        ICompositionTableTransferEffect objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }
}
#endif
