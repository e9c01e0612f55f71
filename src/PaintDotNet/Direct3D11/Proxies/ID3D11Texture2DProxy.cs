/*
 * Builds and serves proxies for ID3D11Texture2D references. The factory casts a general IObjectRef
 * to the texture interface and constructs the proxy, and the proxy forwards each member to the
 * wrapped texture after confirming that the proxy itself has not been disposed.
 */
using System;
using System.Buffers;
using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;
using static PaintDotNet.ComponentModel.ObjectRefProxyHelpers;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed class ID3D11Texture2DProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when objectRef is not an ID3D11Texture2D, so no
        // proxy is created for the wrong type.
        return new ID3D11Texture2DProxy((ID3D11Texture2D)objectRef, proxyOptions);
    }
}

internal sealed class ID3D11Texture2DProxy
    : ObjectRefProxy<ID3D11Texture2D>
    , ID3D11Texture2D
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11Texture2DProxy(ID3D11Texture2D objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    public D3D11Texture2DDesc Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The description is read from the inner texture on every access, and the proxy caches
            // nothing.
            return InnerRef.Description;
        }
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
