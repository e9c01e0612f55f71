/*
 * Wraps an ID3D11RenderTargetView reference; apart from its constructor check, it only forwards
 * the internal marker call to the wrapped view.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    internal sealed class ID3D11RenderTargetViewProxy
        : ObjectRefProxy<ID3D11RenderTargetView>
        , ID3D11RenderTargetView
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ID3D11RenderTargetViewProxy(ID3D11RenderTargetView objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The wrapped view is checked after the base constructor has taken it.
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
