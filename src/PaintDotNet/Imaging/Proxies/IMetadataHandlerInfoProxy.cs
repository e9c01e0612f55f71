/*
 * Wraps a metadata handler description in a proxy so that every read passes a disposal check
 * first. The factory receives an untyped object reference, casts it to IMetadataHandlerInfo and
 * builds the proxy. The proxy's constructor hands the reference and options to its base class and
 * then checks that the wrapped object is not already disposed. After that, each property runs
 * VerifyNotDisposed and returns the inner object's value unchanged. The proxy declares no fields
 * of its own, so nothing is cached between reads.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    /// <summary>
    /// Creates the proxy for one object reference. The cast throws InvalidCastException when the
    /// reference does not implement IMetadataHandlerInfo, so only references of that interface may
    /// be passed here.
    /// </summary>
    internal sealed class IMetadataHandlerInfoProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IMetadataHandlerInfoProxy((IMetadataHandlerInfo)objectRef, proxyOptions);
        }
    }

    internal sealed class IMetadataHandlerInfoProxy
        : ObjectRefProxy<IMetadataHandlerInfo>
        , IMetadataHandlerInfo
        , IInternalImpl
    {
        /// <summary>
        /// The base constructor runs first with the reference and options, and only then is the
        /// wrapped object itself checked. If that object is already disposed, the check throws and
        /// no proxy reaches the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMetadataHandlerInfoProxy(IMetadataHandlerInfo objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        /// <summary>
        /// The list is passed back exactly as the inner object returns it; this code neither copies
        /// it nor wraps it.
        /// </summary>
        public IReadOnlyList<ContainerFormat> ContainerFormats
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The check comes before the forward, so reading a property of a disposed proxy
                // fails here instead of reaching the inner object. Every getter below follows the
                // same two steps.
                VerifyNotDisposed();
                return InnerRef.ContainerFormats;
            }
        }

        public string DeviceManufacturer
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.DeviceManufacturer;
            }
        }

        public MetadataFormat MetadataFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.MetadataFormat;
            }
        }

        public bool RequiresFixedSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.RequiresFixedSize;
            }
        }

        public bool RequiresFullStream
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.RequiresFullStream;
            }
        }

        public bool SupportsPadding
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.SupportsPadding;
            }
        }

        public string Author
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Author;
            }
        }

        public ImagingComponentID ComponentID
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ComponentID;
            }
        }

        public ImagingComponentType ComponentType
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ComponentType;
            }
        }

        public string FriendlyName
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.FriendlyName;
            }
        }

        public ImagingComponentSigning SigningStatus
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.SigningStatus;
            }
        }

        public string SpecificationVersion
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.SpecificationVersion;
            }
        }

        public VendorID Vendor
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Vendor;
            }
        }

        public string Version
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Version;
            }
        }

        /// <summary>
        /// Forwards after the disposal check by casting the inner object to IInternalImpl. That
        /// cast throws InvalidCastException when the inner object does not implement the interface.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
