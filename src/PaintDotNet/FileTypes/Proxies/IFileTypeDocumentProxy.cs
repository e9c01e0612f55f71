/*
 * Wraps a file-type document in the ObjectRefProxy base and forwards its size, pixel format,
 * resolution, layers, metadata, factory and color members to the wrapped document. Each member
 * checks VerifyNotDisposed before touching InnerRef, and the constructor applies the same check to
 * the wrapped document. Read-only views from IReadOnlyFileTypeDocument are explicit and cast
 * InnerRef to that interface, so callers holding the read-only type get the wrapped object's
 * read-only members. Layers, metadata, the factory and bitmaps are returned as the wrapped
 * document gives them, and this proxy does not wrap them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

#nullable enable

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IFileTypeDocumentProxy
        : ObjectRefProxy<IFileTypeDocument>, IFileTypeDocument
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeDocumentProxy(
            IFileTypeDocument objectRef,
            ObjectRefProxyOptions proxyOptions
            )
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// Reached only through an IReadOnlyFileTypeDocument reference. The public Layers below
        /// returns the mutable list type for the same document.
        /// </summary>
        IReadOnlyFileTypeLayerList IReadOnlyFileTypeDocument.Layers
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IReadOnlyFileTypeDocument)InnerRef).Layers;
            }
        }

        IReadOnlyFileTypeDocumentMetadata IReadOnlyFileTypeDocument.Metadata
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IReadOnlyFileTypeDocument)InnerRef).Metadata;
            }
        }

        public PaintDotNet.Imaging.PixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PixelFormat;
            }
        }

        /// <summary>
        /// The read-only path offers only a getter, so setting Resolution requires the public
        /// property below.
        /// </summary>
        Resolution IReadOnlyFileTypeDocument.Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IReadOnlyFileTypeDocument)InnerRef).Resolution;
            }
        }

        public IFileTypeLayerList Layers
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Layers;
            }
        }

        public IFileTypeDocumentMetadata Metadata
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Metadata;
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

        public Resolution Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Resolution;
            }

            // The new value is forwarded unchanged, so any range or validity rule on the
            // resolution belongs to the wrapped document.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.Resolution = value;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeBitmapLayer CreateBitmapLayer()
        {
            VerifyNotDisposed();
            return InnerRef.CreateBitmapLayer();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IColorContext GetColorContext()
        {
            VerifyNotDisposed();
            return InnerRef.GetColorContext();
        }

        /// <summary>
        /// Both GetCompositeBitmap paths end here. The explicit read-only version calls this one,
        /// so the disposal check runs once and the pixel format stays passed by read-only
        /// reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeCompositeBitmap GetCompositeBitmap(
            in PaintDotNet.Imaging.PixelFormat pixelFormat
            )
        {
            VerifyNotDisposed();
            return InnerRef.GetCompositeBitmap(in pixelFormat);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IFileTypeCompositeBitmap IReadOnlyFileTypeDocument.GetCompositeBitmap(
            in PaintDotNet.Imaging.PixelFormat pixelFormat
            )
        {
            return GetCompositeBitmap(in pixelFormat);
        }

        /// <summary>
        /// Returns the wrapped document's result unchanged, including null, which the nullable
        /// return type permits.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IColorProfile? TryGetColorProfile()
        {
            VerifyNotDisposed();
            return InnerRef.TryGetColorProfile();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetColorContext(PaintDotNet.Imaging.IColorContext colorContext)
        {
            VerifyNotDisposed();
            InnerRef.SetColorContext(colorContext);
        }

        /// <summary>
        /// Returns the wrapped document's factory as is, so later calls on it do not pass through
        /// this proxy's disposal check.
        /// </summary>
        public IFileTypeDocumentFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
