/*
 * Wraps an ID3D11SamplerState reference; beyond the constructor check, it only forwards the
 * internal marker call to the wrapped sampler.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    internal sealed class ID3D11SamplerStateProxy
        : ObjectRefProxy<ID3D11SamplerState>
        , ID3D11SamplerState
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ID3D11SamplerStateProxy(ID3D11SamplerState objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The sampler is checked after the base constructor has received it.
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
