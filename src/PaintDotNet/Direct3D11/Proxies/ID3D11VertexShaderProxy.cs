/*
 * Supplies a factory and a proxy for ID3D11VertexShader references. CreateProxy casts the given
 * IObjectRef to the shader interface, and the resulting proxy wraps it through ObjectRefProxy,
 * checking for disposal before forwarding.
 */
using System;
using System.Buffers;
using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;
using static PaintDotNet.ComponentModel.ObjectRefProxyHelpers;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed class ID3D11VertexShaderProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ID3D11VertexShaderProxy((ID3D11VertexShader)objectRef, proxyOptions);
    }
}

internal sealed class ID3D11VertexShaderProxy
    : ObjectRefProxy<ID3D11VertexShader>
    , ID3D11VertexShader
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11VertexShaderProxy(ID3D11VertexShader objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The wrapped shader is checked after the base constructor runs, so constructing a proxy
        // over a disposed shader fails here.
        objectRef.VerifyNotDisposed();
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
