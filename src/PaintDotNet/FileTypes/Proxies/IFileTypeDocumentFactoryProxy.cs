/*
 * Wraps a document factory in the ObjectRefProxy base and forwards pixel-format lists and the
 * creation of documents, metadata, metadata sections and property bags to the wrapped object.
 * Every call first checks VerifyNotDisposed and then reaches InnerRef through
 * IFileTypeDocumentFactory1. The wrapped object must implement that interface, or the cast throws
 * InvalidCastException when the member is called. The constructor checks only the wrapped object's
 * disposal state, not that interface.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

#nullable enable

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IFileTypeDocumentFactoryProxy
        : ObjectRefProxy<IFileTypeDocumentFactory>, IFileTypeDocumentFactory, IFileTypeDocumentFactory1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeDocumentFactoryProxy(
            IFileTypeDocumentFactory objectRef,
            ObjectRefProxyOptions proxyOptions
            )
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// Both pixel-format lists are cast on every read, and each list comes back exactly as the
        /// wrapped factory returns it, with no copying or wrapping here.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<PaintDotNet.Imaging.PixelFormat> NativePixelFormats
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IFileTypeDocumentFactory1)InnerRef).NativePixelFormats;
            }
        }

        public System.Collections.Generic.IReadOnlyList<PaintDotNet.Imaging.PixelFormat> SupportedPixelFormats
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IFileTypeDocumentFactory1)InnerRef).SupportedPixelFormats;
            }
        }

        /// <summary>
        /// The pixel format is passed by read-only reference with in, all the way from the caller
        /// through this proxy to the wrapped factory.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeDocument CreateDocument(
            SizeInt32 size,
            in PaintDotNet.Imaging.PixelFormat pixelFormat
            )
        {
            VerifyNotDisposed();
            return ((IFileTypeDocumentFactory1)InnerRef).CreateDocument(size, in pixelFormat);
        }

        /// <summary>
        /// Delegates to the public CreateDocument so the disposal check and the forwarding live in
        /// one place and run once per call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IFileTypeDocument IFileTypeDocumentFactory1.CreateDocument(
            SizeInt32 size,
            in PaintDotNet.Imaging.PixelFormat pixelFormat
            )
        {
            return CreateDocument(size, in pixelFormat);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeDocumentMetadata CreateDocumentMetadata()
        {
            VerifyNotDisposed();
            return ((IFileTypeDocumentFactory1)InnerRef).CreateDocumentMetadata();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeLayerMetadata CreateLayerMetadata()
        {
            VerifyNotDisposed();
            return ((IFileTypeDocumentFactory1)InnerRef).CreateLayerMetadata();
        }

        /// <summary>
        /// sectionKind is passed through without any check here, so handling of an unknown kind is
        /// left to the wrapped factory.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeMetadataSection CreateMetadataSection(FileTypeMetadataSectionKind sectionKind)
        {
            VerifyNotDisposed();
            return ((IFileTypeDocumentFactory1)InnerRef).CreateMetadataSection(sectionKind);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypePropertyBag CreatePropertyBag()
        {
            VerifyNotDisposed();
            return ((IFileTypeDocumentFactory1)InnerRef).CreatePropertyBag();
        }

        /// <summary>
        /// This marker member is forwarded like the rest. The Obsolete error flag makes any direct
        /// compiled reference to it a build error.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
