using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectComposition.Proxies;

#if ALLOW_DRAW_AND_COPY_DEVICE_CONTEXT
internal sealed class ICompositionRotateTransformProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ICompositionRotateTransformProxy((ICompositionRotateTransform) objectRef, proxyOptions);
    }
}

internal sealed class ICompositionRotateTransformProxy
    : ObjectRefProxy<ICompositionRotateTransform>
    , ICompositionRotateTransform
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public ICompositionRotateTransformProxy(
        ICompositionRotateTransform objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }
}
#endif
