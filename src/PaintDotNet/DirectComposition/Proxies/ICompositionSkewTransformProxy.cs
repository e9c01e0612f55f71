using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectComposition.Proxies;

#if ALLOW_DRAW_AND_COPY_DEVICE_CONTEXT
internal sealed class ICompositionSkewTransformProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ICompositionSkewTransformProxy((ICompositionSkewTransform) objectRef, proxyOptions);
    }
}

internal sealed class ICompositionSkewTransformProxy
    : ObjectRefProxy<ICompositionSkewTransform>
    , ICompositionSkewTransform
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public ICompositionSkewTransformProxy(
        ICompositionSkewTransform objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }
}
#endif
