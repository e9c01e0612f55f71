using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectComposition.Proxies;

#if ALLOW_DRAW_AND_COPY_DEVICE_CONTEXT
internal sealed class ICompositionTransform3DProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ICompositionTransform3DProxy((ICompositionTransform3D) objectRef, proxyOptions);
    }
}

internal sealed class ICompositionTransform3DProxy
    : ObjectRefProxy<ICompositionTransform3D>
    , ICompositionTransform3D
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public ICompositionTransform3DProxy(
        ICompositionTransform3D objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }
}
#endif
