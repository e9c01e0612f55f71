/*
 * Pairs a factory with a proxy over IReadOnlyFileTypeDocumentMetadata, whose properties expose the
 * custom, EXIF, HDR, IPTC and XMP sections. The factory casts the incoming IObjectRef and builds
 * the proxy, and the proxy calls VerifyNotDisposed before forwarding each property and method to
 * InnerRef. Section objects, the section-kind list and clones are returned as the inner object
 * gives them, not wrapped in further proxies. Changed subscriptions are wrapped so handlers see
 * the proxy as sender. Each wrapper is recorded with the base class along with a shared static
 * remover.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IReadOnlyFileTypeDocumentMetadataProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IReadOnlyFileTypeDocumentMetadataProxy(
                (IReadOnlyFileTypeDocumentMetadata)objectRef,
                proxyOptions);
        }
    }

    internal sealed class IReadOnlyFileTypeDocumentMetadataProxy
        : ObjectRefProxyWithEvents<IReadOnlyFileTypeDocumentMetadata>, IReadOnlyFileTypeDocumentMetadata
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyFileTypeDocumentMetadataProxy(
            IReadOnlyFileTypeDocumentMetadata objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped metadata at construction; later calls check the proxy itself.
            objectRef.VerifyNotDisposed();
        }

        public IReadOnlyFileTypeCustomMetadata Custom
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The section is returned directly, so calls made on it later bypass this proxy's
                // VerifyNotDisposed check.
                return InnerRef.Custom;
            }
        }

        public IReadOnlyFileTypeExifMetadata Exif
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Exif;
            }
        }

        public IReadOnlyFileTypeHdrMetadata Hdr
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Hdr;
            }
        }

        public IReadOnlyFileTypeIptcMetadata Iptc
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Iptc;
            }
        }

        public IReadOnlyFileTypeXmpMetadata Xmp
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Xmp;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeDocumentMetadata Clone()
        {
            VerifyNotDisposed();
            return InnerRef.Clone();
        }

        public IReadOnlyList<FileTypeMetadataSectionKind> SectionKinds
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.SectionKinds;
            }
        }

        public event EventHandler? Changed
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            add
            {
                VerifyNotDisposed();

                // Null subscriptions are ignored, so nothing is recorded or attached to the inner
                // event.
                if (value is null)
                {
                    return;
                }

                // The wrapper replaces the inner sender with the proxy and passes the event args
                // on unchanged.
                EventHandler innerHandler = (s, e) =>
                {
                    value.Invoke(this, e);
                };

                AddEventHandler(value, innerHandler, removeChangedHandler);
                InnerRef.Changed += innerHandler;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove
            {
                VerifyNotDisposed();
                // Detaching is left to RemoveEventHandler; this accessor never unsubscribes from
                // InnerRef.Changed itself.
                RemoveEventHandler(value!, removeChangedHandler);
            }
        }

        /// <summary>
        /// Explicit implementation for the IReadOnlyFileTypeMetadata slot. The cast runs the inner
        /// object's own implementation of that slot, which returns IFileTypeMetadata rather than
        /// IFileTypeDocumentMetadata.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IFileTypeMetadata IReadOnlyFileTypeMetadata.Clone()
        {
            VerifyNotDisposed();
            return ((IReadOnlyFileTypeMetadata)InnerRef).Clone();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetSection(
            FileTypeMetadataSectionKind sectionKind,
            [NotNullWhen(true)] out IReadOnlyFileTypeMetadataSection? section)
        {
            VerifyNotDisposed();
            // The out section comes straight from the inner object, unwrapped; when false is
            // returned, the attribute allows it to be null.
            return InnerRef.TryGetSection(sectionKind, out section);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        object ICloneable.Clone()
        {
            VerifyNotDisposed();
            return ((ICloneable)InnerRef).Clone();
        }

        /// <summary>
        /// Shared by every instance because the lambda is static and stored once. It is typed on
        /// IReadOnlyFileTypeMetadata and casts the stored Delegate back to EventHandler, throwing
        /// InvalidCastException for any other delegate type.
        /// </summary>
        private static readonly Action<IReadOnlyFileTypeMetadata, Delegate> removeChangedHandler =
            static (innerRefT, handler) => innerRefT.Changed -= (EventHandler)handler;
    }
}
