/*
 * Wraps an ID3D11PixelShader reference; beyond the constructor check, its only member forwards the
 * internal marker call to the wrapped shader.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    internal sealed class ID3D11PixelShaderProxy
        : ObjectRefProxy<ID3D11PixelShader>
        , ID3D11PixelShader
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ID3D11PixelShaderProxy(ID3D11PixelShader objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The wrapped shader is checked after the base constructor has already received it.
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
