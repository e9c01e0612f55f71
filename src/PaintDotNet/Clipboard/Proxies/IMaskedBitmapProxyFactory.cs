/*
 * Wraps an IMaskedBitmap behind a proxy. The factory casts the object ref, and the proxy forwards
 * the mask geometry, its rendering quality, the bitmap, the detach call and the color profile.
 * Each member checks the proxy's disposed state first; the constructor checks the wrapped bitmap.
 */
using PaintDotNet.Clipboard;
using PaintDotNet.ComponentModel;
using PaintDotNet.Data;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Clipboard.Proxies
{
    internal sealed class IMaskedBitmapProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Throws InvalidCastException for any ref that is not an IMaskedBitmap.
            return new IMaskedBitmapProxy((IMaskedBitmap)objectRef, proxyOptions);
        }
    }

    internal sealed class IMaskedBitmapProxy
        : ObjectRefProxy<IMaskedBitmap>
        , IMaskedBitmap
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMaskedBitmapProxy(IMaskedBitmap objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public GeometryList MaskGeometry
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.MaskGeometry;
            }
        }

        public SelectionRenderingQuality MaskGeometryQuality
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.MaskGeometryQuality;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmap<ColorBgra32> DetachBitmapAndDispose()
        {
            // Both this and GetBitmap forward unchanged, and the proxy checks only its own
            // disposed state first, so any difference in bitmap ownership comes from the inner
            // implementation.
            VerifyNotDisposed();
            return InnerRef.DetachBitmapAndDispose();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmap<ColorBgra32> GetBitmap()
        {
            VerifyNotDisposed();
            return InnerRef.GetBitmap();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IColorProfile? GetColorProfile()
        {
            VerifyNotDisposed();
            // A null profile passes straight through from the inner bitmap, as the nullable return
            // type allows.
            return InnerRef.GetColorProfile();
        }
    }
}
