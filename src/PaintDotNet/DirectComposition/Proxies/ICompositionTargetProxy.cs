using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectComposition.Proxies;

#if ALLOW_DRAW_AND_COPY_DEVICE_CONTEXT
internal sealed class ICompositionTargetProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ICompositionTargetProxy((ICompositionTarget) objectRef, proxyOptions);
    }
}

internal sealed class ICompositionTargetProxy
    : ObjectRefProxy<ICompositionTarget>
    , ICompositionTarget
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public ICompositionTargetProxy(
        ICompositionTarget objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetRoot(ICompositionVisual visual)
    {
        this.VerifyNotDisposed();

        InnerRef.SetRoot(visual);
    }
}
#endif
