using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectComposition.Proxies;

#if ALLOW_DRAW_AND_COPY_DEVICE_CONTEXT
internal sealed class ICompositionScaleTransformProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ICompositionScaleTransformProxy((ICompositionScaleTransform) objectRef, proxyOptions);
    }
}

internal sealed class ICompositionScaleTransformProxy
    : ObjectRefProxy<ICompositionScaleTransform>
    , ICompositionScaleTransform
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public ICompositionScaleTransformProxy(
        ICompositionScaleTransform objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }
}
#endif
