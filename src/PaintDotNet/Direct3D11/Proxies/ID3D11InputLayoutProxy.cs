/*
 * Wraps an ID3D11InputLayout reference in a proxy that adds only the constructor check and the
 * forwarded internal marker call.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    internal sealed class ID3D11InputLayoutProxy
        : ObjectRefProxy<ID3D11InputLayout>
        , ID3D11InputLayout
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ID3D11InputLayoutProxy(ID3D11InputLayout objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Runs after the base constructor, once the layout has been handed to ObjectRefProxy.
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
