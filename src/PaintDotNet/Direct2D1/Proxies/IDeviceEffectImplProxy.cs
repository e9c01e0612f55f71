/*
 * Wraps an IDeviceEffectImpl so that Initialize, PrepareForRender and SetGraph each call
 * VerifyNotDisposed on the proxy before reaching InnerRef. The factory casts the object reference
 * to IDeviceEffectImpl, which throws InvalidCastException for any other type, and the constructor
 * checks the wrapped object once.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;
internal sealed class IDeviceEffectImplProxyFactory
    : PaintDotNet.ComponentModel.ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ComponentModel.ObjectRefProxy CreateProxy(ComponentModel.IObjectRef objectRef, ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        return new IDeviceEffectImplProxy((IDeviceEffectImpl)objectRef, proxyOptions);
    }
}

internal sealed class IDeviceEffectImplProxy
    : PaintDotNet.ComponentModel.ObjectRefProxy<IDeviceEffectImpl>
    , IDeviceEffectImpl
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceEffectImplProxy(IDeviceEffectImpl objectRef, ComponentModel.ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Initialize(IDeviceEffectContext effectContext, ITransformGraph transformGraph)
    {
        VerifyNotDisposed();
        // effectContext and transformGraph are passed on exactly as received; the proxy neither
        // wraps nor inspects them.
        InnerRef.Initialize(effectContext, transformGraph);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PrepareForRender(ChangeType changeType)
    {
        VerifyNotDisposed();
        InnerRef.PrepareForRender(changeType);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetGraph(ITransformGraph transformGraph)
    {
        VerifyNotDisposed();
        // The graph is forwarded untouched, and the proxy stores nothing between calls.
        InnerRef.SetGraph(transformGraph);
    }
}
