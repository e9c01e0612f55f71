using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectComposition.Proxies;

#if ALLOW_DRAW_AND_COPY_DEVICE_CONTEXT
internal sealed class ICompositionScaleTransform3DProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ICompositionScaleTransform3DProxy((ICompositionScaleTransform3D) objectRef, proxyOptions);
    }
}

internal sealed class ICompositionScaleTransform3DProxy
    : ObjectRefProxy<ICompositionScaleTransform3D>
    , ICompositionScaleTransform3D
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public ICompositionScaleTransform3DProxy(
        ICompositionScaleTransform3D objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }
}
#endif
