using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectComposition.Proxies;

#if ALLOW_DRAW_AND_COPY_DEVICE_CONTEXT
internal sealed class ICompositionSurfaceFactoryProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ICompositionSurfaceFactoryProxy((ICompositionSurfaceFactory) objectRef, proxyOptions);
    }
}

internal sealed class ICompositionSurfaceFactoryProxy
    : ObjectRefProxy<ICompositionSurfaceFactory>
    , ICompositionSurfaceFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public ICompositionSurfaceFactoryProxy(
        ICompositionSurfaceFactory objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }
}
#endif
