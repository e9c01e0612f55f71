/*
 * Wraps an object that supplies a metadata stream along with the persistence options and preferred
 * vendor for it. The factory casts the reference to IMetadataStreamProvider. Each member verifies
 * that the proxy is not disposed and then forwards to the inner provider; the proxy adds no state
 * of its own.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IMetadataStreamProviderProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IMetadataStreamProviderProxy((IMetadataStreamProvider)objectRef, proxyOptions);
        }
    }

    internal sealed class IMetadataStreamProviderProxy
        : ObjectRefProxy<IMetadataStreamProvider>
        , IMetadataStreamProvider
        , IInternalImpl
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMetadataStreamProviderProxy(IMetadataStreamProvider objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        public MetadataPersistOptions PersistOptions
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PersistOptions;
            }
        }

        public VendorID PreferredVendor
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PreferredVendor;
            }
        }

        /// <summary>
        /// The stream comes directly from the inner provider with no wrapper, so its use is not
        /// guarded by this proxy's disposal check.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Stream GetStream()
        {
            VerifyNotDisposed();
            return InnerRef.GetStream();
        }

        /// <summary>
        /// Forwarded with the same check. Any effect on what a later GetStream call returns belongs
        /// to the inner provider.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RefreshStream()
        {
            VerifyNotDisposed();
            InnerRef.RefreshStream();
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
