/*
 * Wraps a read-only metadata query object so that each use is preceded by a disposal check. The
 * factory casts the reference to IMetadataQueryReader. The proxy then forwards the location, the
 * format, the name enumeration and lookups to the inner reader without changing arguments or
 * results.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IMetadataQueryReaderProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IMetadataQueryReaderProxy((IMetadataQueryReader)objectRef, proxyOptions);
        }
    }

    internal sealed class IMetadataQueryReaderProxy
        : ObjectRefProxy<IMetadataQueryReader>
        , IMetadataQueryReader
        , IInternalImpl
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMetadataQueryReaderProxy(IMetadataQueryReader objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        public string Location
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Location;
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

        /// <summary>
        /// The enumerator comes from the inner reader without a wrapper, so it carries no disposal
        /// check from this proxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEnumerator<string> GetNamesEnumerator()
        {
            VerifyNotDisposed();
            return InnerRef.GetNamesEnumerator();
        }

        /// <summary>
        /// The name is passed on unchanged. value is assigned by the inner reader on both outcomes,
        /// and the boolean result is returned as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetMetadataByName(string name, out object value)
        {
            VerifyNotDisposed();
            return InnerRef.TryGetMetadataByName(name, out value);
        }

        /// <summary>
        /// Runs the disposal check, then casts the inner reader to IInternalImpl, which throws
        /// InvalidCastException if the reader lacks that interface.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
