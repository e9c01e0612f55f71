/*
 * Wraps a metadata query writer, which both reads and changes metadata by name, behind a disposal
 * check. The factory casts the reference to IMetadataQueryWriter. Every member, including the
 * remove and set calls and the reading members, runs VerifyNotDisposed and then forwards to the
 * inner writer. Because the check runs on each call, a write attempted after disposal fails before
 * any change reaches the inner object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IMetadataQueryWriterProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IMetadataQueryWriterProxy((IMetadataQueryWriter)objectRef, proxyOptions);
        }
    }

    internal sealed class IMetadataQueryWriterProxy
        : ObjectRefProxy<IMetadataQueryWriter>
        , IMetadataQueryWriter
        , IInternalImpl
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMetadataQueryWriterProxy(IMetadataQueryWriter objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        /// <summary>
        /// Returns the inner writer's answer unchanged; the proxy does no lookup of its own to
        /// decide whether the name existed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool RemoveMetadataByName(string name)
        {
            VerifyNotDisposed();
            return InnerRef.RemoveMetadataByName(name);
        }

        /// <summary>
        /// Both name and value go to the inner writer as given; this proxy does no validation or
        /// conversion of value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetMetadataByName(string name, object value)
        {
            VerifyNotDisposed();
            InnerRef.SetMetadataByName(name, value);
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

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEnumerator<string> GetNamesEnumerator()
        {
            VerifyNotDisposed();
            return InnerRef.GetNamesEnumerator();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetMetadataByName(string name, out object value)
        {
            VerifyNotDisposed();
            return InnerRef.TryGetMetadataByName(name, out value);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            // Same forwarding as the other members: the disposal check first, then a cast of the
            // inner writer to IInternalImpl, which throws InvalidCastException if the writer lacks
            // that interface.
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
