/*
 * Wraps an IDeviceColorContextFactory so that each of its five CreateColorContext overloads checks
 * that the proxy is not disposed and then hands its argument to the inner factory. The companion
 * factory class builds the proxy from an IObjectRef by casting it.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IDeviceColorContextFactoryProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(Opts.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDeviceColorContextFactoryProxy((IDeviceColorContextFactory)objectRef, proxyOptions);
    }
}

internal sealed class IDeviceColorContextFactoryProxy
    : ObjectRefProxy<IDeviceColorContextFactory>
    , IDeviceColorContextFactory
{
    [MethodImpl(Opts.AggressiveInlining)]
    public IDeviceColorContextFactoryProxy(IDeviceColorContextFactory objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Verifies the wrapped factory, not the proxy, at construction.
        objectRef.VerifyNotDisposed();
    }
    [MethodImpl(Opts.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(DeviceColorSpace space)
    {
        VerifyNotDisposed();
        // The returned color context is the inner factory's own result. This proxy does not wrap
        // it in another proxy.
        return InnerRef.CreateColorContext(space);
    }
    [MethodImpl(Opts.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(ReadOnlySpan<byte> customProfile)
    {
        VerifyNotDisposed();
        // The profile span is passed through without copying or validation here, so any check on
        // its bytes, including an empty span, rests with the inner factory.
        return InnerRef.CreateColorContext(customProfile);
    }
    [MethodImpl(Opts.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(PaintDotNet.Imaging.IColorContext colorContext)
    {
        VerifyNotDisposed();
        return InnerRef.CreateColorContext(colorContext);
    }
    [MethodImpl(Opts.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(PaintDotNet.Dxgi.DxgiColorSpace colorSpace)
    {
        VerifyNotDisposed();
        return InnerRef.CreateColorContext(colorSpace);
    }
    [MethodImpl(Opts.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(SimpleColorProfile simpleProfile)
    {
        VerifyNotDisposed();
        return InnerRef.CreateColorContext(simpleProfile);
    }
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
