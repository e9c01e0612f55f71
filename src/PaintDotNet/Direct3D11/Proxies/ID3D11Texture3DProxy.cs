/*
 * Provides a factory and a proxy for ID3D11Texture3D references. CreateProxy casts the incoming
 * IObjectRef and builds the proxy, which wraps the texture through ObjectRefProxy and checks for
 * disposal before forwarding to it.
 */
using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;
using static PaintDotNet.ComponentModel.ObjectRefProxyHelpers;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed class ID3D11Texture3DProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ID3D11Texture3DProxy((ID3D11Texture3D)objectRef, proxyOptions);
    }
}

internal sealed class ID3D11Texture3DProxy
    : ObjectRefProxy<ID3D11Texture3D>
    , ID3D11Texture3D
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11Texture3DProxy(ID3D11Texture3D objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This runs after base(objectRef, proxyOptions) completes, so a texture that is already
        // disposed is rejected only once the base constructor has run.
        objectRef.VerifyNotDisposed();
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
