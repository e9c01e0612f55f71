/*
 * Wraps an animation manager event handler in a proxy, so that status-change callbacks pass
 * through a disposal check before they reach the wrapped handler. The factory takes an untyped
 * object reference, casts it and builds the proxy. The proxy keeps the handler through its base
 * class and forwards each call to InnerRef.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Animation.Proxies;

internal sealed class IAnimationManagerEventHandlerProxyFactory
    : ObjectRefProxyFactory
{
    /// <inheritdoc cref="ObjectRefProxyFactory.CreateProxy(IObjectRef, ObjectRefProxyOptions)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // Debug.Assert runs only in debug builds. In release, a reference of the wrong type fails
        // at the cast below with InvalidCastException instead.
        Debug.Assert(objectRef is IAnimationManagerEventHandler);
        return new IAnimationManagerEventHandlerProxy((IAnimationManagerEventHandler)objectRef, proxyOptions);
    }
}

internal sealed class IAnimationManagerEventHandlerProxy
    : ObjectRefProxy<IAnimationManagerEventHandler>,
      IAnimationManagerEventHandler
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationManagerEventHandlerProxy(IAnimationManagerEventHandler objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This checks the wrapped handler rather than the proxy, so an already disposed handler is
        // caught when the proxy is created instead of at its first callback.
        objectRef.VerifyNotDisposed();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void OnManagerStatusChanged(AnimationManagerStatus newStatus, AnimationManagerStatus previousStatus)
    {
        // The proxy checks itself first, then passes both status values unchanged and in the same
        // order.
        VerifyNotDisposed();
        InnerRef.OnManagerStatusChanged(newStatus, previousStatus);
    }
}
