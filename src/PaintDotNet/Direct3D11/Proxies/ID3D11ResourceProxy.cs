/*
 * Wraps an ID3D11Resource reference; the proxy checks it on construction and forwards only the
 * internal marker call.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    internal sealed class ID3D11ResourceProxy
        : ObjectRefProxy<ID3D11Resource>
        , ID3D11Resource
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ID3D11ResourceProxy(ID3D11Resource objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Runs after the base constructor, so the resource is checked once the base holds it.
            objectRef.VerifyNotDisposed();
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            this.VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }
    }
}
