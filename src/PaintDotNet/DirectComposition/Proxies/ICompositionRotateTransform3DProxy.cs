using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectComposition.Proxies;

#if ALLOW_DRAW_AND_COPY_DEVICE_CONTEXT
internal sealed class ICompositionRotateTransform3DProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ICompositionRotateTransform3DProxy((ICompositionRotateTransform3D) objectRef, proxyOptions);
    }
}

internal sealed class ICompositionRotateTransform3DProxy
    : ObjectRefProxy<ICompositionRotateTransform3D>
    , ICompositionRotateTransform3D
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public ICompositionRotateTransform3DProxy(
        ICompositionRotateTransform3D objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }
}
#endif
