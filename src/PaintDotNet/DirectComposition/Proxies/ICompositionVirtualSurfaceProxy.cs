#nullable enable

using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectComposition.Proxies
{
    /// <summary>
    /// Represents a <see cref="ICompositionVirtualSurface"/> that is also a proxy for
    ///  another underlying value.
    /// </summary>
    internal sealed class ICompositionVirtualSurfaceProxy
        : ObjectRefProxy<ICompositionVirtualSurface>,
          ICompositionVirtualSurface
    {
        /// <summary>
        /// The constructor checks the wrapped object, and every member below checks the proxy
        /// itself before forwarding.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICompositionVirtualSurfaceProxy(
            ICompositionVirtualSurface objectRef,
            ObjectRefProxyOptions proxyOptions) : base(objectRef, proxyOptions)
        {
            // Rejects a released object at construction time.
            objectRef.VerifyNotDisposed();

        }

        /// <summary>
        /// Provides a proxy for the ICompositionVirtualSurface:Resize method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Resize(int width, int height)
        {
            // Checks the proxy, not just the wrapped object, so calls fail once the proxy has been
            // released even if the wrapped object is still alive.
            this.VerifyNotDisposed();

            // Width and height pass through unchanged; this proxy does no range checks.
            this.InnerRef.Resize(width, height);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVirtualSurface:Trim method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Trim(ReadOnlySpan<RectInt32> rectangles)
        {
            // The same released-proxy check as in Resize, made before the span reaches the wrapped
            // object.
            this.VerifyNotDisposed();

            // The span is handed straight on, so an empty span reaches the wrapped object as is.
            this.InnerRef.Trim(rectangles);
        }
        /// <summary>
        /// Provides a proxy for the ICompositionSurface:BeginDraw method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TUpdateObject BeginDraw<TUpdateObject>(in RectInt32? updateRect, out Point2Int32 updateOffset) where TUpdateObject : class, IObjectRef
        {
            // Must run before the cast below so a released proxy fails with the same error as
            // every other member.
            this.VerifyNotDisposed();

            // BeginDraw is declared on ICompositionSurface, so the wrapped reference is cast to
            // that interface to reach it.
            return InnerRef.BeginDraw<TUpdateObject>(in updateRect, out updateOffset);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionSurface:EndDraw method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void EndDraw()
        {
            // Checks that the proxy has not been released before drawing is ended on the wrapped
            // surface.
            this.VerifyNotDisposed();

            InnerRef.EndDraw();
        }

        /// <summary>
        /// Provides a proxy for the ICompositionSurface:ResumeDraw method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ResumeDraw()
        {
            // Checks that the proxy has not been released before drawing is resumed on the wrapped
            // surface.
            this.VerifyNotDisposed();

            InnerRef.ResumeDraw();
        }

        /// <summary>
        /// Provides a proxy for the ICompositionSurface:Scroll method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Scroll(RectInt32 scrollRect, in RectInt32? clipRect, int offsetX, int offsetY)
        {
            // The rectangles and offsets are passed on without validation.
            this.VerifyNotDisposed();

            InnerRef.Scroll(scrollRect, in clipRect, offsetX, offsetY);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionSurface:SuspendDraw method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SuspendDraw()
        {
            // Checks that the proxy has not been released before drawing is suspended on the
            // wrapped surface.
            this.VerifyNotDisposed();

            InnerRef.SuspendDraw();
        }
        /// <summary>
        /// Routes interface calls through the public BeginDraw so they get the same released-proxy
        /// check.
        /// </summary>
        TUpdateObject ICompositionSurface.BeginDraw<TUpdateObject>(
            in RectInt32? updateRect,
            out Point2Int32 updateOffset)
        {
            // The in and out arguments are forwarded as they are, so updateOffset is set by the
            // wrapped surface.
            return BeginDraw<TUpdateObject>(in updateRect, out updateOffset);
        }

        /// <summary>
        /// Calls through ICompositionSurface reach the public Scroll and its released-proxy check.
        /// </summary>
        void ICompositionSurface.Scroll(RectInt32 scrollRect, in RectInt32? clipRect, int offsetX, int offsetY)
        {
            // This is an explicit interface implementation, so just
            // delegate to the non-explicit variant.
            this.Scroll(
                scrollRect,
                clipRect,
                offsetX,
                offsetY);
        }
    }
}
