/*
 * Pairs a factory with a proxy over a read-only file-type document. The factory casts an
 * IObjectRef to IReadOnlyFileTypeDocument and builds the proxy, which forwards each property and
 * method to InnerRef after calling VerifyNotDisposed. Results such as Factory, Layers, Metadata,
 * color data and composite bitmaps are the inner object's own values, not further proxies. Their
 * later use is therefore not checked by this proxy.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IReadOnlyFileTypeDocumentProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException if objectRef does not implement
            // IReadOnlyFileTypeDocument.
            return new IReadOnlyFileTypeDocumentProxy((IReadOnlyFileTypeDocument)objectRef, proxyOptions);
        }
    }

    internal sealed class IReadOnlyFileTypeDocumentProxy
        : ObjectRefProxy<IReadOnlyFileTypeDocument>, IReadOnlyFileTypeDocument
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyFileTypeDocumentProxy(
            IReadOnlyFileTypeDocument objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The wrapped document is checked at construction; members check the proxy afterwards.
            objectRef.VerifyNotDisposed();
        }

        public IFileTypeDocumentFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        public IReadOnlyFileTypeLayerList Layers
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Layers;
            }
        }

        public IReadOnlyFileTypeDocumentMetadata Metadata
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Metadata;
            }
        }

        public PixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PixelFormat;
            }
        }

        public Resolution Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Resolution;
            }
        }

        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Size;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IColorContext GetColorContext()
        {
            VerifyNotDisposed();
            return InnerRef.GetColorContext();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeCompositeBitmap GetCompositeBitmap(in PixelFormat pixelFormat)
        {
            VerifyNotDisposed();
            // The pixel format is passed by readonly reference straight through to the inner call,
            // and the bitmap it returns is handed back unwrapped.
            return InnerRef.GetCompositeBitmap(in pixelFormat);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IColorProfile? TryGetColorProfile()
        {
            VerifyNotDisposed();
            return InnerRef.TryGetColorProfile();
        }

        /// <summary>
        /// Obsolete with error set to true makes any compiled call to this member an error; the
        /// body still forwards to the inner document.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
