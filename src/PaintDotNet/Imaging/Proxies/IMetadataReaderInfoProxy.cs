/*
 * Proxies a metadata reader description. It carries the same component details as a handler
 * description, plus the means to create a reader and to test streams against patterns. The factory
 * casts the reference to IMetadataReaderInfo and builds the proxy, and the constructor checks that
 * the wrapped object is not disposed. Every method and property then runs VerifyNotDisposed before
 * forwarding. The explicit GetPatterns and MatchesPattern members route to the public methods, so
 * interface callers and direct callers share one checked path. Results, including created readers,
 * come back exactly as the inner object produces them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    /// <summary>
    /// The cast throws InvalidCastException if the reference is not an IMetadataReaderInfo.
    /// </summary>
    internal sealed class IMetadataReaderInfoProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IMetadataReaderInfoProxy((IMetadataReaderInfo)objectRef, proxyOptions);
        }
    }

    internal sealed class IMetadataReaderInfoProxy
        : ObjectRefProxy<IMetadataReaderInfo>
        , IMetadataReaderInfo
        , IInternalImpl
    {
        /// <summary>
        /// If the wrapped object is already disposed, the check throws and no proxy is returned,
        /// even though the base constructor has already run.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMetadataReaderInfoProxy(IMetadataReaderInfo objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        /// <summary>
        /// The new reader is returned as the inner object creates it; no proxy is put around it in
        /// this code.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMetadataReader CreateInstance()
        {
            VerifyNotDisposed();
            return InnerRef.CreateInstance();
        }

        /// <summary>
        /// containerFormat is a read-only reference passed straight through. The list is the inner
        /// object's result, so an empty list means the inner object reported no patterns for that
        /// format.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyList<MetadataPattern> GetPatterns(in ContainerFormat containerFormat)
        {
            VerifyNotDisposed();
            return InnerRef.GetPatterns(in containerFormat);
        }

        /// <summary>
        /// The stream goes to the inner object as is. This proxy neither seeks nor restores the
        /// stream's position, so any position change made during matching stays visible to the
        /// caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool MatchesPattern(in ContainerFormat containerFormat, Stream stream)
        {
            VerifyNotDisposed();
            return InnerRef.MatchesPattern(in containerFormat, stream);
        }

        /// <summary>
        /// This getter and the others down to Version are checked pass-throughs. None of them
        /// caches a value, so each read reaches the inner object.
        /// </summary>
        public IReadOnlyList<ContainerFormat> ContainerFormats
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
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
        /// Forwards to the inner object's IInternalImpl implementation after the check. The cast
        /// throws InvalidCastException if the inner object lacks that interface.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// The explicit implementations forward to the public GetPatterns and MatchesPattern, which
        /// keeps a single place where the disposal check runs for both call routes.
        /// </summary>
        IReadOnlyList<MetadataPattern> IMetadataReaderInfo.GetPatterns(in ContainerFormat containerFormat)
            => GetPatterns(in containerFormat);

        bool IMetadataReaderInfo.MatchesPattern(in ContainerFormat containerFormat, Stream stream)
            => MatchesPattern(in containerFormat, stream);
    }
}
