/*
 * Wraps an ID3D11Texture1D reference in an ObjectRefProxy that implements the same interface, so
 * the proxy can be used wherever the texture is expected. The wrapped texture is checked for
 * disposal when the proxy is built, and InternalImplementationOnly checks the proxy itself before
 * forwarding.
 */
using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;
using static PaintDotNet.ComponentModel.ObjectRefProxyHelpers;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed class ID3D11Texture1DProxy
    : ObjectRefProxy<ID3D11Texture1D>
    , ID3D11Texture1D
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11Texture1DProxy(ID3D11Texture1D objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
