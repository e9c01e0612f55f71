using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectComposition.Proxies;

#if ALLOW_DRAW_AND_COPY_DEVICE_CONTEXT
internal sealed class ICompositionSurfaceProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ICompositionSurfaceProxy((ICompositionSurface) objectRef, proxyOptions);
    }
}

internal sealed class ICompositionSurfaceProxy
    : ObjectRefProxy<ICompositionSurface>
    , ICompositionSurface
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public ICompositionSurfaceProxy(
        ICompositionSurface objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }
    
    TUpdateObject ICompositionSurface.BeginDraw<TUpdateObject>(
        in RectInt32? updateRect,
        out Point2Int32 updateOffset)
    {
        return BeginDraw<TUpdateObject>(in updateRect, out updateOffset);
    }

    void ICompositionSurface.Scroll(
        RectInt32 scrollRect,
        in RectInt32? clipRect,
        int offsetX,
        int offsetY)
    {
        Scroll(scrollRect, in clipRect, offsetX, offsetY);
    }
    
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public TUpdateObject BeginDraw<TUpdateObject>(in RectInt32? updateRect, out Point2Int32 updateOffset)
        where TUpdateObject : class
        , IObjectRef
    {
        this.VerifyNotDisposed();

        return InnerRef.BeginDraw<TUpdateObject>(in updateRect, out updateOffset);
    }
    
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void EndDraw()
    {
        this.VerifyNotDisposed();

        InnerRef.EndDraw();
    }
    
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void ResumeDraw()
    {
        this.VerifyNotDisposed();

        InnerRef.ResumeDraw();
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void Scroll(RectInt32 scrollRect, in RectInt32? clipRect, int offsetX, int offsetY)
    {
        this.VerifyNotDisposed();
        
        InnerRef.Scroll(scrollRect, in clipRect, offsetX, offsetY);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SuspendDraw()
    {
        this.VerifyNotDisposed();

        InnerRef.SuspendDraw();
    }
}
#endif
