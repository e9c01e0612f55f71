/*
 * Pairs a factory with a proxy for the pixel-typed IReadOnlyFileTypeDocument<TPixel>, where TPixel
 * is an unmanaged type implementing INaturalPixelInfo. The proxy forwards to InnerRef after
 * VerifyNotDisposed and serves both the generic and the non-generic document interface. Each
 * member that has both a generic and a non-generic form is implemented twice: once publicly and
 * once explicitly for IReadOnlyFileTypeDocument.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IReadOnlyFileTypeDocumentProxyFactory<TPixel>
        : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast needs an inner document with this same TPixel; an object typed for another
            // pixel type, or one that is not a document, throws InvalidCastException.
            return new IReadOnlyFileTypeDocumentProxy<TPixel>((IReadOnlyFileTypeDocument<TPixel>)objectRef, proxyOptions);
        }
    }

    internal sealed class IReadOnlyFileTypeDocumentProxy<TPixel>
        : ObjectRefProxy<IReadOnlyFileTypeDocument<TPixel>>, IReadOnlyFileTypeDocument<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyFileTypeDocumentProxy(
            IReadOnlyFileTypeDocument<TPixel> objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The wrapped document is checked at construction; later members check the proxy
            // itself.
            objectRef.VerifyNotDisposed();
        }

        public IReadOnlyFileTypeLayerList<TPixel> Layers
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Returns the pixel-typed layer list; the explicit
                // IReadOnlyFileTypeDocument.Layers below returns the inner object's non-generic
                // list instead.
                return InnerRef.Layers;
            }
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

        IReadOnlyFileTypeLayerList IReadOnlyFileTypeDocument.Layers
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Casting InnerRef to the non-generic interface runs the inner object's own
                // non-generic Layers, so both views of the layers come from the inner document.
                return ((IReadOnlyFileTypeDocument)InnerRef).Layers;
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
            // The pixel format is passed by readonly reference to the inner document, and the
            // resulting bitmap is returned unwrapped.
            return InnerRef.GetCompositeBitmap(in pixelFormat);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IColorProfile? TryGetColorProfile()
        {
            VerifyNotDisposed();
            return InnerRef.TryGetColorProfile();
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// No VerifyNotDisposed call here, because the public GetCompositeBitmap it calls makes
        /// that check before forwarding.
        /// </summary>
        IFileTypeCompositeBitmap IReadOnlyFileTypeDocument.GetCompositeBitmap(in PixelFormat pixelFormat)
        {
            return GetCompositeBitmap(in pixelFormat);
        }
    }
}
