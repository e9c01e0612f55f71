/*
 * Wraps an ID3D11RasterizerState reference; the proxy adds a constructor check and forwards only
 * the internal marker call to the wrapped state.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    internal sealed class ID3D11RasterizerStateProxy
        : ObjectRefProxy<ID3D11RasterizerState>
        , ID3D11RasterizerState
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ID3D11RasterizerStateProxy(ID3D11RasterizerState objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The check runs on the wrapped state after the base constructor has received it.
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
