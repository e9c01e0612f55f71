/*
 * Wraps the DirectWrite GDI interop object in a proxy that checks its own disposed state before
 * forwarding each conversion to the wrapped object. The constructor rejects a wrapped object that
 * is already disposed. Font faces, fonts, HDC handles and GdiLogFont values pass through without
 * change.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Gdi;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite.Proxies
{
    internal sealed class IDirectWriteGdiInteropProxyFactory
        : ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
            new IDirectWriteGdiInteropProxy((IDirectWriteGdiInterop)objectRef, proxyOptions);
    }

    internal sealed class IDirectWriteGdiInteropProxy
        : ObjectRefProxy<IDirectWriteGdiInterop>, IDirectWriteGdiInterop, IInternalImpl
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IDirectWriteGdiInteropProxy(IDirectWriteGdiInterop objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public GdiLogFont ConvertFontFaceToLogFont(IFontFace font)
        {
            VerifyNotDisposed();
            return InnerRef.ConvertFontFaceToLogFont(font);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public GdiLogFont ConvertFontToLogFont(IFont font, out bool isSystemFont)
        {
            VerifyNotDisposed();
            // isSystemFont is assigned by the wrapped call, so it carries exactly the inner
            // result. If VerifyNotDisposed throws, the inner call is never reached.
            return InnerRef.ConvertFontToLogFont(font, out isSystemFont);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IFontFace CreateFontFaceFromHdc(nint hdc)
        {
            VerifyNotDisposed();
            // The hdc handle is forwarded as a raw nint, with no check by the proxy.
            return InnerRef.CreateFontFaceFromHdc(hdc);
        }

        /// <summary>
        /// Interface calls are routed to the public CreateFontFromLogFont. It takes the GdiLogFont
        /// by in reference, so the structure is passed down without copying.
        /// </summary>
        IFont IDirectWriteGdiInterop.CreateFontFromLogFont(in GdiLogFont logFont) => CreateFontFromLogFont(in logFont);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IFont CreateFontFromLogFont(in GdiLogFont logFont)
        {
            VerifyNotDisposed();
            return InnerRef.CreateFontFromLogFont(in logFont);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            // Same marker forwarding as the other proxies, after the disposed check.
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
