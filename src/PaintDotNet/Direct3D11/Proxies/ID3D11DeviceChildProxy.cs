/*
 * Wraps an ID3D11DeviceChild reference in a proxy whose only member of its own is the obsolete
 * IInternalImpl method. That method checks the proxy is not disposed, then forwards to the inner
 * reference. The constructor checks the wrapped reference after the ObjectRefProxy base has
 * received it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Windows;

namespace PaintDotNet.Direct3D11.Proxies;

#pragma warning disable IDE0060
internal sealed class ID3D11DeviceChildProxy
    : ObjectRefProxy<ID3D11DeviceChild>,
      ID3D11DeviceChild
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11DeviceChildProxy(ID3D11DeviceChild objectRef, ObjectRefProxyOptions proxyOptions)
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
#pragma warning restore IDE0060
