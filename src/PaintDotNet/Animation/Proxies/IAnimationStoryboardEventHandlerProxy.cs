/*
 * Puts a storyboard event handler behind a proxy, so that status-change and update callbacks check
 * the proxy's disposed state before reaching the wrapped handler. The factory casts an untyped
 * object reference and builds the proxy around it. Each callback receives the storyboard as a
 * RefCreator<IAnimationStoryboard> and passes it on untouched.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Animation.Proxies;

internal sealed class IAnimationStoryboardEventHandlerProxyFactory
    : ObjectRefProxyFactory
{
    /// <inheritdoc cref="ObjectRefProxyFactory.CreateProxy(IObjectRef, ObjectRefProxyOptions)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // This assert is active only in debug builds. In release, a wrong type surfaces as
        // InvalidCastException at the cast.
        Debug.Assert(objectRef is IAnimationStoryboardEventHandler);
        return new IAnimationStoryboardEventHandlerProxy((IAnimationStoryboardEventHandler)objectRef, proxyOptions);
    }
}

internal sealed class IAnimationStoryboardEventHandlerProxy
    : ObjectRefProxy<IAnimationStoryboardEventHandler>,
      IAnimationStoryboardEventHandler
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationStoryboardEventHandlerProxy(IAnimationStoryboardEventHandler objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The wrapped handler must not be disposed at the moment the proxy is created.
        objectRef.VerifyNotDisposed();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void OnStatusChanged(
        RefCreator<IAnimationStoryboard> storyboard,
        AnimationStoryboardStatus newStatus,
        AnimationStoryboardStatus previousStatus)
    {
        // The storyboard RefCreator and both statuses are forwarded as received. The proxy neither
        // creates nor releases a reference here.
        VerifyNotDisposed();
        InnerRef.OnStatusChanged(storyboard, newStatus, previousStatus);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void OnUpdated(RefCreator<IAnimationStoryboard> storyboard)
    {
        // This callback is handled the same way as OnStatusChanged: check the proxy, then forward
        // the same RefCreator unchanged.
        VerifyNotDisposed();
        InnerRef.OnUpdated(storyboard);
    }
}
