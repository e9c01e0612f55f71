/*
 * Wraps surface windows in proxies. The factory casts an object reference to
 * ISurfaceRefWindow<TPixel> and builds a SurfaceRefWindowProxy around it. The proxy forwards the
 * base surface, offset, pixel pointer, stride, size and rendering to InnerRef and adds no behavior
 * of its own. The options and the inner reference are handed to the ObjectRefProxy base. No shown
 * member caches a value, so each read reflects the wrapped window at the moment of the call.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering.Proxies
{
    internal sealed class SurfaceRefWindowProxyFactory<TPixel>
        : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // This is an explicit cast, so a reference that does not implement
            // ISurfaceRefWindow<TPixel> throws InvalidCastException here instead of producing a
            // proxy.
            return new SurfaceRefWindowProxy<TPixel>((ISurfaceRefWindow<TPixel>)objectRef, proxyOptions);
        }
    }

    internal class SurfaceRefWindowProxy<TPixel>
        : ObjectRefProxy<ISurfaceRefWindow<TPixel>>,
          ISurfaceRefWindow<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SurfaceRefWindowProxy(ISurfaceRefWindow<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISurfaceRef<TPixel> GetBaseSurface()
        {
            // The base surface comes back exactly as the wrapped window returns it, not wrapped in
            // a proxy, so callers using the result go around this proxy.
            return InnerRef.GetBaseSurface();
        }

        public Point2Int32 Offset
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Offset;
            }
        }

        public IntPtr Scan0
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Scan0;
            }
        }

        public int Stride
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Stride;
            }
        }

        public int Height
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Height;
            }
        }

        public int Width
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Width;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void __InternalRenderDoNotCall__Use_RendererExtentions_RenderMethod_Instead(ISurface<TPixel> dst, Point2Int32 renderOffset)
        {
            // Delegates straight to the wrapped window. Rendering is meant to be reached through
            // the renderer extension method named in this member's identifier, not by calling it
            // directly.
            this.InnerRef.__InternalRenderDoNotCall__Use_RendererExtentions_RenderMethod_Instead(dst, renderOffset);
        }
    }
}
