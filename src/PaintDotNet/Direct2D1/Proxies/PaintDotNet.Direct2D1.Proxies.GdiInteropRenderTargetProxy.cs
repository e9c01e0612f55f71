/*
 * Wraps an IGdiInteropRenderTarget so that getting and releasing a device context both reach
 * InnerRef, the target held by the ObjectRefProxy base. The proxy does not record whether a
 * context has been taken.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies
{
    public class GdiInteropRenderTargetProxy
        : ObjectRefProxy<IGdiInteropRenderTarget>, IGdiInteropRenderTarget
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GdiInteropRenderTargetProxy(IGdiInteropRenderTarget objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// A null updateRect is forwarded as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ReleaseDC(RectInt32? updateRect = null) => InnerRef.ReleaseDC(updateRect);

        /// <summary>
        /// Returns the raw handle straight from the wrapped target; this proxy does not check that
        /// ReleaseDC is called later.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IntPtr UnsafeGetDC(DCInitializeMode mode) => InnerRef.UnsafeGetDC(mode);
    }
}
