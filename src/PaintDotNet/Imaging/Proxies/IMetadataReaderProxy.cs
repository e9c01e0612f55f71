/*
 * Guards a metadata reader that exposes its items by count and by index and can look up values by
 * schema and id. The factory casts the reference to IMetadataReader. Each property and method
 * checks for disposal and then forwards, so Count and GetItemByIndex are read from the inner
 * reader at call time rather than from a snapshot.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IMetadataReaderProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IMetadataReaderProxy((IMetadataReader)objectRef, proxyOptions);
        }
    }

    internal sealed class IMetadataReaderProxy
        : ObjectRefProxy<IMetadataReader>
        , IMetadataReader
        , IInternalImpl
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMetadataReaderProxy(IMetadataReader objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        public int Count
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Count;
            }
        }

        /// <summary>
        /// The handler description comes back as the inner reader returns it; this proxy does not
        /// wrap it.
        /// </summary>
        public IMetadataHandlerInfo HandlerInfo
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.HandlerInfo;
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
        /// index is passed on without a range check against Count; any handling of an out-of-range
        /// index belongs to the inner reader.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMetadataItem GetItemByIndex(int index)
        {
            VerifyNotDisposed();
            return InnerRef.GetItemByIndex(index);
        }

        /// <summary>
        /// schema and id are untyped objects passed on unchanged. The proxy does no conversion, and
        /// value is assigned by the inner reader.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetValue(object schema, object id, out object value)
        {
            VerifyNotDisposed();
            return InnerRef.TryGetValue(schema, id, out value);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
