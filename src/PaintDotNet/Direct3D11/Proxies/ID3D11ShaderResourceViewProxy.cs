/*
 * Wraps an ID3D11ShaderResourceView reference; the proxy checks it on construction and forwards
 * only the internal marker call to the wrapped view.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    internal sealed class ID3D11ShaderResourceViewProxy
        : ObjectRefProxy<ID3D11ShaderResourceView>
        , ID3D11ShaderResourceView
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ID3D11ShaderResourceViewProxy(ID3D11ShaderResourceView objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The view is checked after the base constructor has taken it.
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
