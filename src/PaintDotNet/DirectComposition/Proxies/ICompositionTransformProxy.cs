using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectComposition.Proxies;

#if ALLOW_DRAW_AND_COPY_DEVICE_CONTEXT
internal sealed class ICompositionTransformProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ICompositionTransformProxy((ICompositionTransform) objectRef, proxyOptions);
    }
}

internal sealed class ICompositionTransformProxy
    : ObjectRefProxy<ICompositionTransform>
    , ICompositionTransform
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public ICompositionTransformProxy(
        ICompositionTransform objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }
}
#endif
