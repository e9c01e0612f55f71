/*
 * Wraps an IFastMetadataEncoder and puts the proxy's disposal check in front of both the Metadata
 * getter and Commit before forwarding them to InnerRef.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using PaintDotNet.ComponentModel;
using PaintDotNet.Reflection;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed unsafe class IFastMetadataEncoderProxy
        : ObjectRefProxy<IFastMetadataEncoder>
        , IFastMetadataEncoder
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFastMetadataEncoderProxy(IFastMetadataEncoder objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public IMetadataQueryWriter Metadata
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The query writer is returned directly from the wrapped object, not wrapped here.
                return InnerRef.Metadata;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Commit()
        {
            VerifyNotDisposed();
            // Commit is forwarded on every call; the proxy does not track whether it has already
            // been called.
            InnerRef.Commit();
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
