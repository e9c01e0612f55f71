/*
 * Wraps a surface reference in a proxy that calls VerifyNotDisposed on itself before each forward
 * to the wrapped reference. Scan0, Stride, Width, Height and Render all make that check and then
 * delegate to InnerRef. The proxy adds no other behaviour.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering.Proxies;

#pragma warning disable CS0659, CS0661

internal sealed unsafe class ISurfaceRefProxy<TPixel>
    : ObjectRefProxy<ISurfaceRef<TPixel>>, ISurfaceRef<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISurfaceRefProxy(ISurfaceRef<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Here the wrapped reference is checked rather than the proxy. Every member below checks
        // the proxy itself before it forwards a call.
        objectRef.VerifyNotDisposed();
    }

    public TPixel* Scan0
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get { VerifyNotDisposed(); return InnerRef.Scan0; }
    }

    public int Stride
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get { VerifyNotDisposed(); return InnerRef.Stride; }
    }

    public int Height
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get { VerifyNotDisposed(); return InnerRef.Height; }
    }

    public int Width
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get { VerifyNotDisposed(); return InnerRef.Width; }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Render(RegionPtr<TPixel> dst, Point2Int32 renderOffset)
    {
        VerifyNotDisposed();
        InnerRef.Render(dst, renderOffset);
    }
}
