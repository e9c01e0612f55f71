/*
 * Proxies an IDeviceEffectFactory. CreateProxy casts the object reference and wraps it, and the
 * proxy's one public method, CreateEffect, calls VerifyNotDisposed before forwarding the effect ID
 * to InnerRef. The explicit IDeviceEffectFactory.CreateEffect sends interface calls through that
 * same public method.
 */
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;
internal sealed class IDeviceEffectFactoryProxyFactory
    : PaintDotNet.ComponentModel.ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ComponentModel.ObjectRefProxy CreateProxy(ComponentModel.IObjectRef objectRef, ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        // An object that does not implement IDeviceEffectFactory makes this cast throw
        // InvalidCastException.
        return new IDeviceEffectFactoryProxy((IDeviceEffectFactory)objectRef, proxyOptions);
    }
}

internal sealed class IDeviceEffectFactoryProxy
    : PaintDotNet.ComponentModel.ObjectRefProxy<IDeviceEffectFactory>
    , IDeviceEffectFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceEffectFactoryProxy(IDeviceEffectFactory objectRef, ComponentModel.ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped object once at construction, after the base constructor has run.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceEffect CreateEffect(in DeviceEffectID effectID)
    {
        VerifyNotDisposed();
        return InnerRef.CreateEffect(in effectID);
    }

    /// <summary>
    /// Obsolete with error set, so any source reference to this member fails to compile.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }

    IDeviceEffect IDeviceEffectFactory.CreateEffect(in DeviceEffectID effectID)
    {
        return CreateEffect(in effectID);
    }
}
